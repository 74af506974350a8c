/*
 * Converts XML item records read from a zip archive into messaging objects. Task nodes become
 * TaskItems with dates, categories and recurrence, and email nodes become both a Chilkat.Email and
 * a Mail item with addresses, bodies and attachments. createMailItem drives the mail path: it
 * reads the header elements, then calls getMailAttachments to index attachment references, then
 * walks m_objAttachmentEntries, fetching each attachment's bytes from the zip stream through
 * addAttachment. It hands .eml and .msg attachments to processEmbeddedAttachment, which writes
 * them to disk and parses them. The date helpers return strings that callers parse back. Instance
 * state shared by these methods includes m_bStopProcess (which makes them return early),
 * m_sPathToSave (where files are written) and the attachment dictionaries, which are filled and
 * read across calls.
 */
#region---Using Directives
using System;
using System.IO;
using System.Xml;
using Chilkat;

using System.Security;
using System.Net.Mail;
using System.Net.Mime;

using Logger;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;


using TORTEZA.SysMessagingItems;

using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;

using TORTEZA.SysReader2Helper;

#endregion
namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        /// <summary>
        /// Process Task
        /// </summary>
        /// <param name="p_objTaskNode"></param>
        /// <param name="p_objTaskItem"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessingSingleTaskNode(XmlNode p_objTaskNode, ref TaskItem p_objTaskItem)
        {
            #region ---Variable Decalration
            // Fills the caller's TaskItem in place from one task XML node. Any exception is logged
            // with the subject read so far, and the method then stops, so fields set before the
            // failure stay set and later ones stay at their defaults.
            string sMethodName = "ProcessingSingleTaskNode";
            string sSubject = "";
            string sRecPatternType = string.Empty;
            XmlElement oTaskProperties = null;
            #endregion
            try
            {
                // A stop request leaves the TaskItem untouched.
                if (m_bStopProcess)
                    return;
                // Resets the shared time offset string to "0.0" for each task, so a value left
                // from a previous item is not carried into this one.
                m_strTimeToReturn = "0.0";
                // The node is treated as an element so tag lookups can run against it; a node that
                // is not an element throws here and goes to the catch.
                oTaskProperties = (XmlElement)p_objTaskNode;
                //Task Subject
                sSubject = RetrieveProperties("OPFTaskCopyName", oTaskProperties);
                // The subject is kept in a local as well, because the catch block puts it in the
                // error log.
                p_objTaskItem.Subject = sSubject;
                //Task Body
                p_objTaskItem.Body = RetrieveProperties("OPFTaskCopyNotePlain", oTaskProperties);
                // Both the plain and the formatted note are stored, one in Body and one in
                // HTMLBody.
                p_objTaskItem.HTMLBody = RetrieveProperties("OPFTaskCopyNote", oTaskProperties);
                //Get task Start Date
                if (RetrieveProperties("OPFTaskCopyStartDateTime", oTaskProperties) != "")
                {
                    // readHeaderDateValues returns a string (DateTime.MinValue's text on failure),
                    // so the parse back here gets a local time or MinValue rather than an
                    // exception.
                    p_objTaskItem.StartDate = Convert.ToDateTime(readHeaderDateValues("OPFTaskCopyStartDateTime", oTaskProperties));
                }
                //Mark task as complete if date completed is not null
                if (RetrieveProperties("OPFTaskCopyCompletedDateTime", oTaskProperties) != "")
                {
                    // A non-empty completion time alone marks the task done: it sets
                    // DateCompleted, Complete and Status together. A task without this element
                    // keeps whatever status it had.
                    p_objTaskItem.DateCompleted = Convert.ToDateTime(readHeaderDateValues("OPFTaskCopyCompletedDateTime", oTaskProperties));
                    p_objTaskItem.Complete = true;
                    // Status is only ever set here, and only to Complete.
                    p_objTaskItem.Status = TORTEZA.SysMessagingItems.Status.Complete;
                }
                //Get Task due date
                if (RetrieveProperties("OPFTaskCopyDueDateTime", oTaskProperties) != "")
                {
                    // Due date follows the same pattern as the start date: it is set only when the
                    // element is non-empty.
                    p_objTaskItem.DueDate = Convert.ToDateTime(readHeaderDateValues("OPFTaskCopyDueDateTime", oTaskProperties));
                }
                //Task Priority               
                p_objTaskItem.Priority = Convert.ToInt32(RetrieveProperties("OPFTaskGetPriority", oTaskProperties));
                // Priority is parsed with Convert.ToInt32, so an empty or non-numeric value throws
                // and jumps to the catch, which skips the reminder, category and recurrence steps
                // below.
                if (RetrieveProperties("OPFTaskCopyReminderTime", oTaskProperties) != "")
                {
                    p_objTaskItem.ReminderTime = Convert.ToDateTime(readHeaderDateValues("OPFTaskCopyReminderTime", oTaskProperties));
                }
                
                // Comma-joined list of every category name found below; it stays empty when there
                // are none.
                string category = "";
                // Works on a clone so the XPath search runs without touching the caller's node.
                // Only the first match's name is used, as a first value for Categories.
                XmlNodeList objNodeList = oTaskProperties.Clone().SelectNodes("//OPFTaskCopyCategoryList//category");
                if (objNodeList != null && objNodeList.Count > 0)
                {
                    // The indexer yields null when the attribute is missing, so reading .Value
                    // throws for a category with no name attribute and the whole task goes to the
                    // catch.
                    if (objNodeList[0].Attributes["OPFCategoryCopyName"].Value != null)
                    {
                        // This single value is later overwritten by the joined list whenever that
                        // list is non-empty.
                        p_objTaskItem.Categories = objNodeList[0].Attributes["OPFCategoryCopyName"].Value.ToString();
                    }
                }
                
                // Second pass over the same list element, this time visiting every child.
                XmlNode objListNode = oTaskProperties.Clone().SelectSingleNode("//OPFTaskCopyCategoryList");
                if (objListNode != null)
                {
                    // Children without the name attribute are skipped here, unlike in the first
                    // pass.
                    foreach (XmlNode oCategoryNode in objListNode)
                    {
                        // Text and comment children have a null Attributes collection, so this
                        // check assumes every child is an element.
                        if (oCategoryNode.Attributes["OPFCategoryCopyName"] != null)
                        {
                            // Each name gets a trailing comma. For example, categories "Red" and
                            // "Work" build "Red,Work,", which TrimEnd turns into "Red,Work".
                            category += oCategoryNode.Attributes["OPFCategoryCopyName"].Value.ToString() + ",";
                        }
                    }
                }
                
                
                // Only a non-empty joined list replaces the single first-category value set above.
                if (!String.IsNullOrEmpty(category))
                {
                    p_objTaskItem.Categories = category.TrimEnd(',');
                }
                //Set Recurrence Properties
                if (oTaskProperties.GetElementsByTagName("OPFRecurrencePatternType")[0] != null)
                {
                    // A missing pattern element leaves sRecPatternType empty, so the task is
                    // treated as non-recurring.
                    sRecPatternType = RetrieveProperties("OPFRecurrencePatternType", oTaskProperties);
                }
                //Check weather task is recurring task or not
             
                if (sRecPatternType != "" && sRecPatternType != null)
                {
                    #region Creating recurring Task

                    //Get type of recurrence
                    TORTEZA.SysMessagingItems.Recurrence objRecurrence = new TORTEZA.SysMessagingItems.Recurrence();
                    // getRecurrence fills objRecProp with the start and end dates, duration and
                    // pattern details, and the set*Recurrence helpers copy those into the
                    // pattern-specific object.
                    RecProperties objRecProp = new RecProperties();
                    // Reads the same pattern text again, which is the value the switch compares.
                    string sRecurrenceType = RetrieveProperties("OPFRecurrencePatternType", oTaskProperties);
                    // IsRecurring and MoveRecurrence are set before the switch, so they hold even
                    // when the pattern text matches no case.
                    p_objTaskItem.IsRecurring = true;
                    // The move setting is the same for every recurring task read here.
                    objRecurrence.MoveRecurrence = TORTEZA.SysMessagingItems.MoveRecurrence.Move;
                    if (!String.IsNullOrEmpty(sRecurrenceType))
                    {
                        // Each case does the same four steps for one pattern: set RecType, fill
                        // objRecProp, build the matching Yearly/Monthly/Daily/Weekly object, and
                        // attach it to objRecurrence. Absolute and relative variants share a
                        // RecType but use different RecPattern values and setters.
                        switch (sRecurrenceType)
                        {
                            // Yearly on a fixed date.
                            case "OPFRecurrencePatternAbsoluteYearly":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Yearly;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.AbsoluteYearly);
                                TORTEZA.SysMessagingItems.Yearly objAbsYearlyRec = new TORTEZA.SysMessagingItems.Yearly();
                                setAbsoluteYearlyRecurrence(objRecProp, ref objAbsYearlyRec);
                                objRecurrence.YearlyRecurrence = objAbsYearlyRec;
                                objAbsYearlyRec = null;
                                break;
                            // Yearly on a relative day.
                            case "OPFRecurrencePatternRelativeYearly":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Yearly;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.RelativeYearly);
                                TORTEZA.SysMessagingItems.Yearly objRelYearlyRec = new TORTEZA.SysMessagingItems.Yearly();
                                setRelativeYearlyRecurrence(objRecProp, ref objRelYearlyRec);
                                objRecurrence.YearlyRecurrence = objRelYearlyRec;
                                objRelYearlyRec = null;
                                break;
                            // Daily pattern.
                            case "OPFRecurrencePatternDaily":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Daily;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.Daily);
                                TORTEZA.SysMessagingItems.Daily objDailyRec = new TORTEZA.SysMessagingItems.Daily();
                                setDailyRecurrence(objRecProp, ref objDailyRec);
                                objRecurrence.DailyRecurrence = objDailyRec;
                                objDailyRec = null;
                                break;
                            // Monthly on a fixed day number.
                            case "OPFRecurrencePatternAbsoluteMonthly":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Monthly;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.AbsoluteMonthly);
                                TORTEZA.SysMessagingItems.Monthly objAbsMonRec = new TORTEZA.SysMessagingItems.Monthly();
                                setAbsoluteMonthlyRecurrence(objRecProp, ref objAbsMonRec);
                                objRecurrence.MonthlyRecurrence = objAbsMonRec;
                                objAbsMonRec = null;
                                break;
                            // Monthly on a relative day.
                            case "OPFRecurrencePatternRelativeMonthly":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Monthly;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.RelativeMonthly);
                                TORTEZA.SysMessagingItems.Monthly objRelMonRec = new TORTEZA.SysMessagingItems.Monthly();
                                setRelativeMonthlyRecurrence(objRecProp, ref objRelMonRec);
                                objRecurrence.MonthlyRecurrence = objRelMonRec;
                                objRelMonRec = null;
                                break;
                            // Weekly pattern.
                            case "OPFRecurrencePatternWeekly":
                                objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Weekly;
                                getRecurrence(oTaskProperties, ref objRecProp, RecPattern.Weekly);
                                TORTEZA.SysMessagingItems.Weekly objWeeklyRec = new TORTEZA.SysMessagingItems.Weekly();
                                setWeeklyRecurrence(objRecProp, ref objWeeklyRec);
                                objRecurrence.WeeklyRecurrence = objWeeklyRec;
                                objWeeklyRec = null;
                                break;
                            // An unknown pattern text leaves objRecProp unfilled, but the code
                            // after the switch still runs and a Recurrence is still attached.
                            default:
                                break;
                        }
                    }

                    // Convert.ToDateTime(null) returns DateTime.MinValue, so a start date that
                    // getRecurrence never set becomes MinValue. A non-date string throws into the
                    // catch, and then no recurrence is attached.
                    objRecurrence.RecurrenceStartDate = Convert.ToDateTime(objRecProp.StrStartDate);

                    // The end date is copied only when BNoEndDate is true and the text is not the
                    // literal "No End Date". Otherwise RecurrenceEndDate keeps its default.
                    if (objRecProp.BNoEndDate)
                    {
                        if (!objRecProp.StrEndDate.Equals("No End Date"))
                        {
                            objRecurrence.RecurrenceEndDate = Convert.ToDateTime(objRecProp.StrEndDate);
                        }
                    }

                    // The Recurrence is attached only after every field is set, so a failure
                    // part-way leaves ObjectRecurrence unset.
                    objRecurrence.Duration = objRecProp.IntDuration;
                    p_objTaskItem.ObjectRecurrence = objRecurrence;
                    objRecurrence = null;
                    #endregion
                }
            }
            catch (Exception e)
            {
                // The log entry carries the method name and the task subject, so the failing item
                // can be found.
                m_objLogFile.LogError(CLASS_NAME, sMethodName + "Task -> Subject ::" + sSubject, e);
            }
            finally
            {
                // Clears the locals whatever the outcome; the TaskItem keeps what was written to
                // it.
                sSubject = null;
                sRecPatternType = null;
                oTaskProperties = null;
            }
        }
        /// <summary>
        /// Retriving Distribution list Group Properties
        /// </summary>
        /// <param name="p_PropertyName"></param>
        /// <param name="p_oDistListElement"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string RetrieveGroupProperties(string p_PropertyName, XmlElement p_oDistListElement)
        {
            // Returns the inner text of the first descendant element with the given tag.
            string sRetVal = null;
            string sMethodName = "RetrieveGroupProperties";
            try
            {
                // A missing tag makes the [0] index return null, and .InnerText then throws, so
                // the catch covers the missing-element case as well as any other failure.
                sRetVal = p_oDistListElement.GetElementsByTagName(p_PropertyName)[0].InnerText;
            }
            catch (Exception ex)
            {
                // Failures give an empty string and also write an error log entry.
                sRetVal = "";
                m_objLogFile.LogError(CLASS_NAME, sMethodName, "RetrieveGroupProperties" + ex.Message);
            }
            sMethodName = null;
            // Callers can tell a missing element from an empty one only through the log.
            return sRetVal;
        }
        /// <summary>
        /// Extracting Group member property
        /// </summary>
        /// <param name="p_PropertyName"></param>
        /// <param name="p_oNode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string RetrieveGroupMembers(string p_PropertyName, XmlNode p_oNode)
        {
            // Returns the value of the named attribute on the node, or an empty string when it
            // cannot be read.
            string sRetVal = null;
            try
            {
                // A missing attribute makes the indexer return null, so .Value throws; a node with
                // no attribute collection also throws.
                sRetVal = p_oNode.Attributes[p_PropertyName].Value;
            }
            catch (Exception)
            {
                // Unlike RetrieveGroupProperties, failures here are not logged.
                sRetVal = "";
            }
            // The result is never null, so callers can compare it with "" directly.
            return sRetVal;

        }
        /// <summary>
        /// Read date values
        /// </summary>
        /// <param name="p_PropertyName"></param>
        /// <param name="p_oCalendarElement"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string readHeaderDateValues(string p_PropertyName, XmlElement p_oCalendarElement)
        {
            // Reads a date element and returns it as a local-time string, or DateTime.MinValue's
            // text if the element is missing or cannot be parsed. Callers parse the string back
            // with Convert.ToDateTime, so both sides use the same culture format.
            string sRetVal = null;
            DateTime dtRet = DateTime.MinValue;
            // TimeZone.CurrentTimeZone.ToLocalTime returns a Local-kind value unchanged. A value
            // parsed with no zone information is treated as UTC and shifted by the machine's
            // offset.
            TimeZone localZone = TimeZone.CurrentTimeZone;
            try
            {
                // Only the first matching descendant is read; a missing element throws a null
                // reference here.
                sRetVal = p_oCalendarElement.GetElementsByTagName(p_PropertyName)[0].InnerText;
                // Convert.ToDateTime uses the current culture. A string with an explicit zone or
                // "Z" comes back already in local time.
                dtRet = Convert.ToDateTime(sRetVal);
            }
            catch (Exception)
            {
                // Every failure returns the same string as an unset date instead of throwing, so
                // callers get MinValue after parsing.
                DateTime dtMinVal = DateTime.MinValue;
                sRetVal = dtMinVal.ToString();
                return sRetVal;
            }
            sRetVal = null;
            // Example: "2015-03-01T10:00:00" has no zone, so it is treated as UTC; on a machine at
            // UTC+2 the result is the text of 1 March 2015 12:00.
            return localZone.ToLocalTime(dtRet).ToString();            
        }

        /// <summary>
        /// Read Date value given a Task end Time
        /// </summary>
        /// <param name="p_PropertyName"></param>
        /// <param name="p_oCalendarElement"></param>
        /// <param name="p_strTimeToReturn"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string readHeaderDateValues(string p_PropertyName, XmlElement p_oCalendarElement, string p_strTimeToReturn)
        {
            // Reads a date element and adds an hours.minutes offset given as text. Unlike the
            // two-argument overload, it does no local-time conversion.
            string sRetVal = null;
            // A zero offset is used when no offset text is passed.
            TimeSpan objPrevTimeSpan = new TimeSpan(00, 00, 00);
            DateTime dtRet = DateTime.MinValue;
            try
            {
                // A missing element throws here, and the catch then returns MinValue's text.
                sRetVal = p_oCalendarElement.GetElementsByTagName(p_PropertyName)[0].InnerText;
                dtRet = Convert.ToDateTime(sRetVal);
                // An empty or null offset leaves the date unchanged.
                if (!String.IsNullOrEmpty(p_strTimeToReturn))
                {
                    // This parse only checks that the text is numeric; a non-numeric value throws
                    // and ends in the MinValue result.
                    Convert.ToDouble(p_strTimeToReturn);
                    // The text is split on '.', so it must contain a dot. For example, "2" passes
                    // the numeric check but timeArr[1] then throws, and the result is MinValue's
                    // text.
                    string[] timeArr = p_strTimeToReturn.Split('.');
                    // Example: "1.30" gives TimeSpan(1, 30, 0), so a 09:00 date becomes 10:30.
                    // With "0.0" the date is unchanged.
                    objPrevTimeSpan = new TimeSpan
                        (Convert.ToInt32(timeArr[0]), Convert.ToInt32(timeArr[1]), 0);
                    timeArr = null;
                }
            }
            catch (Exception)
            {
                // Any failure, including a bad offset, discards the parsed date and returns
                // MinValue's text.
                DateTime dtMinVal = DateTime.MinValue;
                sRetVal = dtMinVal.ToString();
                return sRetVal;
            }
            // The result is formatted with the current culture, the same as the other overload.
            return dtRet.Add(objPrevTimeSpan).ToString();            
        }
        /// <summary>
        /// Replace invalid character
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ReplaceSpecialChar(string text)
        {
            // Replaces each character from the f_invalid set with '_', except '/', which stays as
            // it is.
            string sMethodName = "ReplaceSpecialChar";
            try
            {
                // For example, if f_invalid holds '?' and '/', then "a?b/c" becomes "a_b/c".
                foreach (char c in f_invalid)
                {
                    if (c != '/')
                    {
                        // string.Replace returns a new string, so text is reassigned on each pass.
                        text = text.Replace(c, '_');
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception, such as a null text when f_invalid holds other characters, the
                // error is logged and the value in hand at that point is returned.
                m_objLogFile.LogError(CLASS_NAME, sMethodName, e);
            }
            sMethodName = null;
            // Returns the text whether or not the loop finished.
            return text;
        }
        /// <summary>
        /// Method for extracting embedded Attachments.
        /// </summary>
        /// <param name="p_oAttachment"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void processEmbeddedAttachment(ref TORTEZA.SysMessagingItems.Attachment p_oAttachment, string p_strFolderPath)
        {
            #region variable decalaration
            // Writes an embedded .eml/.msg attachment to disk, parses it with MailManipulator, and
            // stores the parsed mail in EmbeddedMessage; the temporary file is deleted afterwards.
            // Every error is swallowed, so the attachment simply keeps no embedded message.
            string filePath = null;
            char[] invalids = null;
            bool bSuccess = false;
            TORTEZA.MessagingHelper.MailManipulator objMailProcessor = null;
            #endregion
            try
            {
                // The attachment is marked embedded before any check, so it stays marked even when
                // one of the early returns below is taken.
                p_oAttachment.IsEmbeded = true;                
                #region Checking process status
                try
                {
                    // These returns leave the inner try, and the outer finally still clears the
                    // locals.
                    if (m_bStopProcess)
                        return;
                    if (p_oAttachment.AsArray == null)
                        return;                    
                    // Empty or missing bytes mean there is nothing to write or parse.
                    if (p_oAttachment.AsArray.Length == 0)
                        return;
                    #region Saving attachment
                    if (p_oAttachment.Extension.ToLower().Equals(".msg"))
                    {
                        p_oAttachment.FileName.Replace(".msg", ".eml");
                    }
                    // A null file name becomes empty, and the name is cleaned with the platform's
                    // list of invalid file-name characters before it is used as a path.
                    string strFileName = p_oAttachment.FileName ?? string.Empty;
                    invalids = System.IO.Path.GetInvalidFileNameChars();
                    foreach (char c in invalids)
                    {
                        strFileName = strFileName.Replace(c, '_');
                    }
                    // The file goes straight into m_sPathToSave under the cleaned attachment name.
                    filePath = this.m_sPathToSave + "\\" + strFileName;
                    // WriteAllBytes creates the file or overwrites one of the same name.
                    System.IO.File.WriteAllBytes(filePath, p_oAttachment.AsArray);
                    #endregion
                }
                catch (Exception) { }
                #endregion
                #region Mail Process
                // Parsing is outside the inner try, so it still runs when the write above failed.
                objMailProcessor = new TORTEZA.MessagingHelper.MailManipulator();         
                // The returned flag decides whether the parsed mail is kept.
                bSuccess = objMailProcessor.MailHeaderPropertiesMapping
                    (filePath, p_strFolderPath, this.m_sPathToSave);
                if (bSuccess)
                {
                    // m_objMail holds the parsed result only when the mapping reported success.
                    p_oAttachment.EmbeddedMessage = objMailProcessor.m_objMail;
                }
                try
                {
                    // The on-disk copy is only needed for parsing and is removed afterwards; a
                    // delete failure is ignored.
                    System.IO.File.Delete(filePath);
                }
                catch (Exception) { }
                #endregion
            }
            catch (Exception) { }
            finally
            {
                // Only locals are cleared; the attachment object passed by reference keeps its
                // changes.
                filePath = null;
                invalids = null;
                objMailProcessor = null;
            }
        }
        /// <summary>
        /// create Mail
        /// </summary>
        /// <param name="p_strXmlDumpPath"></param>
        /// <param name="p_objEmlDoc"></param>
        /// <param name="p_objEmailAddresses"></param>
        /// <param name="p_strFolder"></param>
        /// <param name="p_objChilkat"></param>
        /// <param name="p_objAttachmentProp"></param>
        /// <param name="p_objZipFileStream"></param>
        /// <param name="p_objEmailItem"></param>
        /// <param name="p_objEmailPath"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Chilkat.Email createMailItem(XmlDocument p_objXmlDoc, string p_strFolder,
            FileStream p_objZipFileStream, ref TORTEZA.SysMessagingItems.Mail p_objEmailItem,
            ref ArrayList p_objAttachmentPath, TORTEZA.SysMessagingItems.MailID p_objMailId, Mode p_objMode)
        {
            #region ---Variable Initialization
            // Builds a Chilkat.Email and fills the caller's Mail item in the same pass from the
            // first email element of the document, then attaches any attachments found in the zip.
            // Each section has its own try/catch, so one bad field is logged and the rest are
            // still read. The Chilkat object is returned even after a failure, holding whatever
            // was set.
            string sMethodName = "createMailItem";
            // Only the first email element is used; a document without one makes the cast or the
            // lookups below fail.
            XmlNode oEmail = p_objXmlDoc.GetElementsByTagName("email")[0];
            XmlElement oEmailProperties = (XmlElement)oEmail;

            string p_strEmlPath = null;
            // Starts as an empty message; every header and body is added below.
            Chilkat.Email objChilkat = new Chilkat.Email();

            TORTEZA.SysMessagingItems.Attachment objAttach = null;
            TORTEZA.SysMessagingItems.AttachmentID objAttachmentId = null;
            DateTime dtSentOn = DateTime.MinValue;
            string strBccAdd = "";
            string strBccTORTEZAAdd = "";
            string strRevisedEmlPath = string.Empty;
            string strTempFile = string.Empty;
            #endregion
            try
            {
                #region Message ID
                // A Message-ID header field that already exists gets the value from the XML. The
                // loop checks three spellings, case-insensitively, and stops at the first match.
                if (oEmailProperties.GetElementsByTagName("OPFMessageCopyMessageID")[0] != null)
                {
                    string sMessageID = oEmailProperties.
                        GetElementsByTagName("OPFMessageCopyMessageID")[0].InnerText;
                    try
                    {
                        for (int i = 0; i < objChilkat.NumHeaderFields; i++)
                        {
                            objChilkat.GetHeaderFieldName(i);
                            if (objChilkat.GetHeaderFieldName(i).ToLower().Equals("message-id") ||
                                objChilkat.GetHeaderFieldName(i).ToLower().Equals("messageid") ||
                                objChilkat.GetHeaderFieldName(i).ToLower().Equals("message id"))
                            {
                                objChilkat.AddHeaderField(objChilkat.GetHeaderFieldName(i), sMessageID);
                                break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, sMethodName + "[OPFMessageCopyMessageID]:Set Eml MessageID", e);
                    }
                    sMessageID = null;
                }
                #endregion
                #region Sent Time, Received time, Local date
                // dtSentOn stays MinValue when no sent time is present, so the received time can
                // stand in for it below.
                try
                {
                    if (oEmailProperties.GetElementsByTagName("OPFMessageCopySentTime")[0] != null)
                    {
                        // readHeaderDateValues gives a local time, or MinValue on bad input, so a
                        // bad sent time leaves dtSentOn at MinValue and the received time can take
                        // its place.
                        dtSentOn = Convert.ToDateTime(readHeaderDateValues("OPFMessageCopySentTime", oEmailProperties));
                        p_objEmailItem.SentOn = Convert.ToDateTime(readHeaderDateValues
                            ("OPFMessageCopySentTime", oEmailProperties));
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[Sent Time]", e);
                }
                try
                {
                    if (oEmailProperties.GetElementsByTagName("OPFMessageCopyReceivedTime")[0] != null)
                    {
                        // The received time is used as the send time only when no sent time was
                        // found. For example, with no sent element and a received time of 10:05,
                        // both dtSentOn and ReceivedDateTime become 10:05.
                        if (dtSentOn == DateTime.MinValue)
                        {
                            dtSentOn = Convert.ToDateTime(readHeaderDateValues("OPFMessageCopyReceivedTime", oEmailProperties));
                        }
                        p_objEmailItem.ReceivedDateTime = Convert.ToDateTime(readHeaderDateValues
                            ("OPFMessageCopyReceivedTime", oEmailProperties));
                    }
                    else
                    {
                        // Without a received element, the received time copies the send time,
                        // which may still be MinValue.
                        p_objEmailItem.ReceivedDateTime = dtSentOn;
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[Received Time]", e);
                }
                // The Chilkat date uses the sent time, or the received time when the sent time is
                // missing.
                objChilkat.LocalDate = dtSentOn;

                if (oEmailProperties.GetElementsByTagName("OPFMessageCopySentTime")[0] == null)
                {
                    p_objEmailItem.SentOn = dtSentOn;
                }
                #endregion
                #region From Address , Sender
                XmlNodeList objEmailAddressList;
                // Collects the sender addresses joined by ';'. The display name is kept from the
                // last address that has one, so with two senders "a@x" and "b@y" the address
                // string is "a@x;b@y" and the name comes from the second.
                objEmailAddressList = oEmailProperties.SelectNodes("//OPFMessageCopyFromAddresses//emailAddress");
                foreach (XmlNode objEmailAddress in objEmailAddressList)
                {
                    try
                    {
                        // The separator goes in before each address after the first.
                        if (strBccAdd != "")
                        {
                            strBccAdd = strBccAdd + ";";
                        }
                        if (objEmailAddress.Attributes["OPFContactEmailAddressAddress"] != null)
                        {
                            strBccAdd = strBccAdd + objEmailAddress.
                                Attributes["OPFContactEmailAddressAddress"].Value;
                        }
                        if (objEmailAddress.Attributes["OPFContactEmailAddressName"] != null)
                        {
                            strBccTORTEZAAdd = objEmailAddress.
                                Attributes["OPFContactEmailAddressName"].Value;
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, sMethodName + "[From Email address]", e);
                    }
                }
                if (strBccAdd != null || strBccAdd != "")
                {
                    // The joined sender string is used for FromAddress, From and
                    // SenderEmailAddress alike.
                    objChilkat.FromAddress = strBccAdd;
                    p_objEmailItem.SenderEmailAddress = strBccAdd;
                }
                if (strBccAdd != null || strBccAdd != "")
                {
                    objChilkat.From = strBccAdd;
                }
                if (strBccAdd != null || strBccAdd != "")
                {
                    // The display name is stored in both the Chilkat message and the Mail item.
                    objChilkat.FromName = strBccTORTEZAAdd;
                    p_objEmailItem.SenderName = strBccTORTEZAAdd;
                }
                #endregion
                #region Recepients
                try
                {
                    // The same node list variable is reused for the To addresses.
                    objEmailAddressList = oEmailProperties.
                        SelectNodes("//OPFMessageCopyToAddresses//emailAddress");
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[copy to Email address]", e);
                }
                // Resets the accumulator so the sender addresses are not carried into the
                // recipient string.
                strBccAdd = "";
                foreach (XmlNode objEmailAddress in objEmailAddressList)
                {
                    try
                    {
                        if (strBccAdd != "")
                        {
                            strBccAdd = strBccAdd + ";";
                        }
                        if (objEmailAddress.Attributes["OPFContactEmailAddressAddress"] != null)
                        {
                            strBccAdd = strBccAdd + objEmailAddress.
                                Attributes["OPFContactEmailAddressAddress"].Value;
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, sMethodName + "[email address address]", e);
                    }
                }
                if (strBccAdd != null || strBccAdd != "")
                {
                    // AddMultipleTo takes the ';'-joined list in one call, and the same string
                    // goes into Mail.To.
                    objChilkat.AddMultipleTo(strBccAdd);
                    p_objEmailItem.To = strBccAdd;
                }
                #endregion
                #region CC Mail
                try
                {
                    objEmailAddressList = oEmailProperties.
                        SelectNodes("//OPFMessageCopyCCAddresses//emailAddress");
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[CC email address]", e);
                }
                // Reset again before the CC addresses are gathered.
                strBccAdd = "";
                foreach (XmlNode objEmailAddress in objEmailAddressList)
                {
                    try
                    {
                        if (strBccAdd != "")
                        {
                            strBccAdd = strBccAdd + ";";
                        }
                        if (objEmailAddress.Attributes["OPFContactEmailAddressAddress"] != null)
                        {
                            strBccAdd = strBccAdd + objEmailAddress.
                                Attributes["OPFContactEmailAddressAddress"].Value;
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, sMethodName + "[Contact email address]", e);
                    }
                }
                if (strBccAdd != null || strBccAdd != "")
                {
                    // The CC list is handled the same way as the To list.
                    objChilkat.AddMultipleCC(strBccAdd);
                    p_objEmailItem.CC = strBccAdd;
                }
                #endregion

                #region Subject
                try
                {
                    if (oEmailProperties.GetElementsByTagName("OPFMessageCopySubject")[0] != null)
                    {
                        // The subject is set only when the element exists; otherwise both objects
                        // keep their empty defaults.
                        objChilkat.Subject = oEmailProperties.GetElementsByTagName
                            ("OPFMessageCopySubject")[0].InnerText;
                        p_objEmailItem.Subject = oEmailProperties.GetElementsByTagName
                            ("OPFMessageCopySubject")[0].InnerText;
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[Subject]", e);
                }
                #endregion

                #region Email body
                try
                {
                    if (oEmailProperties.GetElementsByTagName("OPFMessageCopyBody")[0] != null)
                    {
                        // The plain body goes into the Chilkat body and into Mail.Body.
                        objChilkat.Body = oEmailProperties.GetElementsByTagName
                            ("OPFMessageCopyBody")[0].InnerText;
                        p_objEmailItem.Body = oEmailProperties.GetElementsByTagName
                            ("OPFMessageCopyBody")[0].InnerText;
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[Body]", e);
                }
                // The HTML body is added only when the has-HTML flag is exactly "1" and an HTML
                // body element exists. It goes in as an alternative body, so the plain text stays
                // as the other part.
                if (oEmailProperties.GetElementsByTagName("OPFMessageGetHasHTML")[0] != null)
                {
                    string strHasHtml = oEmailProperties.
                            GetElementsByTagName("OPFMessageGetHasHTML")[0].InnerText;
                    if (strHasHtml.Equals("1"))
                    {
                        if (oEmailProperties.GetElementsByTagName("OPFMessageCopyHTMLBody")[0] != null)
                        {
                            objChilkat.AddHtmlAlternativeBody
                               (oEmailProperties.GetElementsByTagName("OPFMessageCopyHTMLBody")[0].InnerText);
                            p_objEmailItem.HTMLBody = oEmailProperties.GetElementsByTagName
                                ("OPFMessageCopyHTMLBody")[0].InnerText;
                        }
                    }
                }

                #endregion
                #region -----Get Attachments
                int intAttachCount = 0;

                // The temporary EML path is m_sPathToSave\TempEML\<new GUID>.eml. It is stored in
                // m_strCurrentEMLPath and passed to getMailAttachments, which records it next to
                // each attachment reference.
                strRevisedEmlPath = this.m_sPathToSave + "\\TempEML";                
                strTempFile = System.Guid.NewGuid().ToString();
                p_strEmlPath = strRevisedEmlPath + "\\" + strTempFile + ".eml";
                m_strCurrentEMLPath = p_strEmlPath;

                // getMailAttachments resets and fills m_objEmailAttachmentEntries from this mail's
                // attachment list and returns true only when at least one attachment node exists.
                // Its result is also stored in the shared m_bAttachmentPending flag.
                m_bAttachmentPending = getMailAttachments(p_objXmlDoc, p_strEmlPath, out intAttachCount, ref p_objAttachmentPath); 
                // strErrorMessage starts empty and is only compared below, so the throw that
                // follows it runs only if the string has been given text.
                string strErrorMessage = string.Empty;
                if (!m_bAttachmentPending)
                {
                    if (strErrorMessage != string.Empty)
                    {
                        m_intErrorCount++;
                        m_objLogFile.LogDebug("---------------------------------------------------------------");
                        throw new Exception(p_strEmlPath + "            " + strErrorMessage);
                    }
                }
                else
                {
                    // objAttachTemp is reset to an empty list before the loop and read only after
                    // it, because removing keys from m_objAttachmentEntries while enumerating its
                    // Keys would throw.
                    objAttachTemp = new System.Collections.ArrayList();                    
                    // Walks every zip offset entry in m_objAttachmentEntries. Each one is
                    // extracted by addAttachment, and a failure on one entry is logged without
                    // stopping the others.
                    foreach (ZipEntryOffset objOffsetEntry in this.m_objAttachmentEntries.Keys)
                    {
                        byte[] data = null;
                        AttachmentEntry objAttachmentEntry = null;
                        string strKey = null;
                        try
                        {
                            // addAttachment reads the entry from the zip stream into data and
                            // reports success; file name and length are then read from the shared
                            // m_objAttachProp.
                            bool bSuccess = addAttachment(p_objZipFileStream, objOffsetEntry.FileName, objOffsetEntry, ref data);
                            #region Add sucessfully extracted attachment to attachment array list
                            if (bSuccess)
                            {
                                // A new GUID makes each attachment ID unique even when two
                                // attachments share a file name.
                                string sAttachmentID = System.Guid.NewGuid().ToString();
                                #region Creating Attachment
                                objAttach = new TORTEZA.SysMessagingItems.Attachment();
                                // The byte array moves to the attachment, and the local is cleared
                                // so later steps do not touch it.
                                objAttach.AsArray = data;
                                data = null;
                                // The ID combines reader, mailbox, folder and mail IDs with the
                                // new GUID, which ties the attachment to this mail.
                                objAttachmentId = new AttachmentID(m_objMailbox.m_objMailboxID.m_strReaderID,
                                    m_objMailbox.m_objMailboxID.m_strMailboxID, p_objMailId.m_objFolderID.m_strFolderID,
                                    p_objMailId.m_strMailID, sAttachmentID);
                                objAttach.Attachment_ID = objAttachmentId;
                                objAttach.FileName = m_objAttachProp.StrFileName;
                                // The stored length is a long narrowed to int.
                                objAttach.FileSize = (int)m_objAttachProp.LngFileLength;
                                try
                                {
                                    // The extension is taken from the file name, so only names
                                    // ending in .eml or .msg (in any case) are parsed as embedded
                                    // mail.
                                    objAttach.Extension = System.IO.Path.GetExtension(m_objAttachProp.StrFileName);
                                    if (objAttach.Extension.ToLower().Equals(".eml") ||
                                     objAttach.Extension.ToLower().Equals(".msg"))
                                    {
                                        // Passed by reference, so IsEmbeded and EmbeddedMessage
                                        // are set on this same object.
                                        processEmbeddedAttachment(ref objAttach, p_objEmailItem.m_strFolderPath);
                                    }
                                    else
                                    {
                                        objAttach.IsEmbeded = false;
                                    }
                                }
                                catch (Exception) { }
                                #endregion
                                // The entry records the zip offset, the ID, the value stored for
                                // this offset in m_objAttachmentEntries, the file name and the
                                // mail's folder path.
                                objAttachmentEntry = new AttachmentEntry(objOffsetEntry, objAttachmentId,
                                    this.m_objAttachmentEntries[objOffsetEntry].ToString(), m_objAttachProp.StrFileName, p_objEmailItem.m_strFolderPath);
                                // Keyed by the attachment ID; an existing key keeps its first
                                // entry and only a debug line is written.
                                if (!this.m_objAttachmentsList.ContainsKey(objAttachmentId.m_strAttachmentID))
                                {
                                    this.m_objAttachmentsList.Add(objAttachmentId.m_strAttachmentID, objAttachmentEntry);
                                }
                                else
                                {
                                    //For debugging
                                    m_objLogFile.LogDebug("****Duplicate entry found***** Key: " +
                                        strKey);
                                }
                                objAttachmentEntry = null;
                                #region Raising event                                
                                // Subscribers get each attachment as soon as it is built, before
                                // it is added to the mail.
                                if (eAttachment != null)
                                {
                                    eAttachment(objAttach);           
                                }
                                #endregion
                                // The Attachments list is created lazily, so a mail without
                                // extracted attachments keeps it null.
                                if (p_objEmailItem.Attachments == null)
                                {
                                    p_objEmailItem.Attachments = new ArrayList();
                                }
                                // The attachment is added last, after ID, name, size,
                                // embedded-mail processing and the event.
                                p_objEmailItem.Attachments.Add(objAttach);
                                objAttach = null;
                            }
                            if (strErrorMessage != string.Empty)
                            {
                                m_intErrorCount++;
                                m_objLogFile.LogDebug("---------------------------------------------------------------");
                                throw new Exception(p_strEmlPath + "            " + strErrorMessage);
                            }
                            #endregion
                        }
                        catch (Exception e)
                        {
                            m_objLogFile.LogError(CLASS_NAME, sMethodName + "[ForEach:In createMailItem--While getting Attachments]", e);
                        }
                        finally
                        {
                            data = null;
                            objAttachmentEntry = null;
                            strKey = null;
                        }
                    }
                    #region  Remove extrancted attachments
                    // Removes from m_objAttachmentEntries each key listed in objAttachTemp, so
                    // those entries are not visited again for later mails.
                    if (objAttachTemp.Count > 0)
                    {
                        for (int i = 0; i < objAttachTemp.Count; i++)
                        {
                            if (this.m_objAttachmentEntries.Contains(objAttachTemp[i]))
                            {
                                this.m_objAttachmentEntries.Remove(objAttachTemp[i]);
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                // These locals are cleared only on the success path; the finally clears most of
                // them again.
                strBccAdd = null;
                strBccTORTEZAAdd = null;
                strTempFile = null; 
                strRevisedEmlPath = null;
                p_strEmlPath = null;
            }
            catch (Exception e1)
            {
                // Errors outside the per-section handlers end processing of this mail. The partly
                // built message is still returned.
                m_objLogFile.LogError(CLASS_NAME,
                    sMethodName + "[Main method]", e1);
            }
            finally
            {
                oEmail = null;
                oEmailProperties = null;
                p_strEmlPath = null;
                objAttach = null;
                objAttachmentId = null;
                strRevisedEmlPath = null;
                strTempFile = null;
            }
            sMethodName = null;
            // The caller gets the Chilkat message, and the Mail item filled through the ref
            // parameter.
            return objChilkat;
        }
        /// <summary>
        /// Creatimg "EML file and returning path"
        /// </summary>
        /// <param name="p_objChilkat"></param>
        /// <param name="p_strDestFolderPath"></param>
        /// <param name="p_strEmlPath"></param>
        /// <param name="p_strXmlFileName"></param>
        /// <param name="p_bEmlExist"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveEMLFromChilkat(Chilkat.Email p_objChilkat, string p_strDestFolderPath, 
            ref string p_strEmlPath, string p_strXmlFileName, ref bool p_bEmlExist)
        {
            // The method name text written to the log differs from this method's own name.
            string sMethodName = "getMimeFromChilkat";
            string emailPath = string.Empty;
            try
            {
                // The folder is created if missing, so saving does not fail on a first run.
                emailPath = m_sPathToSave;
                if (!Directory.Exists(emailPath))
                {
                    Directory.CreateDirectory(emailPath);
                }
                // The file name is a fresh GUID. The p_strXmlFileName argument is replaced by it,
                // and as a value parameter the change does not reach the caller.
                p_strXmlFileName = System.Guid.NewGuid().ToString();
                emailPath = emailPath + "\\" + p_strXmlFileName + ".eml";
                // When a file already exists at that path, p_bEmlExist is set and the message is
                // not written over it; the path is still returned.
                if (System.IO.File.Exists(emailPath))
                {
                    p_bEmlExist = true;
                }
                else
                {
                    p_bEmlExist = false;
                    // SaveEml writes the full MIME message to the new path.
                    p_objChilkat.SaveEml(emailPath);
                }
                // p_strEmlPath is set only when no exception occurs; after a logged failure it
                // keeps the caller's value.
                p_strEmlPath = emailPath;
                emailPath = null;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, sMethodName, e);
            }
            sMethodName = null;
        }
        /// <summary>
        /// Method for Retrieving mail attachments.
        /// </summary>
        /// <param name="p_objXmlDoc"></param>
        /// <param name="f_strEmailPath"></param>
        /// <param name="f_intAttachCount"></param>
        /// <param name="p_objAttachmentPath"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool getMailAttachments(XmlDocument p_objXmlDoc, string f_strEmailPath, 
            out int f_intAttachCount, ref ArrayList p_objAttachmentPath)
        {
            // Indexes this mail's attachment references into m_objEmailAttachmentEntries, keyed by
            // each attachment's URL, and reports whether any attachment nodes exist.
            string sMethodName = "getMailAttachments";
            // The out count is set before anything can fail, so it is 0 on every early exit.
            f_intAttachCount = 0;
            XmlNodeList objNodeList = null;
            AttachmentObject objAttach = null;
            try
            {
                // A stop request returns false and leaves the previous index in place.
                if (m_bStopProcess)
                    return false;
                // A fresh dictionary per mail, so references from earlier mails are dropped.
                this.m_objEmailAttachmentEntries = new ListDictionary();                
                // Each messageAttachment under the attachment list is one reference.
                objNodeList = p_objXmlDoc.SelectNodes("//OPFMessageCopyAttachmentList//messageAttachment");                
                // The count includes every node, even those after a break below.
                f_intAttachCount = objNodeList.Count;
                if (objNodeList.Count > 0)
                {
                    foreach (XmlNode oNode in objNodeList)
                    {
                        try
                        {
                            string sFileName = null;
                            string strEmlPartLocation = null;
                            string strExtension = null;
                            // The URL is the key. It is added to the caller's list when one is
                            // given, and duplicate URLs are added again each time.
                            if (oNode.Attributes["OPFAttachmentURL"] != null)
                            {
                                strEmlPartLocation = oNode.Attributes["OPFAttachmentURL"].Value;
                                if (p_objAttachmentPath != null)
                                {
                                    p_objAttachmentPath.Add(strEmlPartLocation);
                                }
                            }
                            else
                            {
                                // A node without a URL stops the loop, so later nodes in this mail
                                // are not indexed; the method still returns true.
                                break;
                            }
                            if (oNode.Attributes["OPFAttachmentName"] != null)
                            {
                                sFileName = oNode.Attributes["OPFAttachmentName"].Value;
                            }
                            
                            if (oNode.Attributes["OPFAttachmentContentExtension"] != null)
                            {
                                strExtension = oNode.Attributes["OPFAttachmentContentExtension"].Value;
                            }

                            // The same URL seen twice reuses one AttachmentObject. For example,
                            // two references to one part give one entry with two file names and
                            // two email paths.
                            if (!this.m_objEmailAttachmentEntries.Contains(strEmlPartLocation))
                            {
                                objAttach = new AttachmentObject();
                            }
                            else
                            {
                                objAttach = (AttachmentObject)this.m_objEmailAttachmentEntries[strEmlPartLocation];
                            }
                            objAttach.f_objFileNames.Add(sFileName);
                            objAttach.f_objsEmailPaths.Add(f_strEmailPath);
                            // The extension is overwritten each time, so the last reference to a
                            // URL decides it.
                            objAttach.f_sFileExtension = strExtension;
                            try
                            {
                                // Adds a new entry, or stores the same object again for an
                                // existing key.
                                if (!this.m_objEmailAttachmentEntries.Contains(strEmlPartLocation))
                                {
                                    this.m_objEmailAttachmentEntries.Add(strEmlPartLocation, objAttach);
                                }
                                else
                                {
                                    this.m_objEmailAttachmentEntries[strEmlPartLocation] = objAttach;
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, sMethodName, ex);
                            }
                            sFileName = null;
                            strEmlPartLocation = null;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, sMethodName, ex);
                        }
                    }
                    // true means at least one attachment node was found, even if none of them was
                    // indexed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, sMethodName, ex);
            }
            finally
            {
                sMethodName = null;
                objNodeList = null;
                objAttach = null;
            }
            // false is returned when there were no nodes, when processing was stopped, or when an
            // error occurred outside the loop.
            return false;
        }
        /// <summary>
        /// Read attachment as byte[]
        /// </summary>
        /// <param name="p_objZipFileStream"></param>
        /// <param name="p_objOffsetEntry"></param>
        /// <param name="p_objData"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void readAttachmentBytes(FileStream p_objZipFileStream,
        ZipEntryOffset p_objOffsetEntry, ref byte[] p_objData)
        {
            // Copies the byte range [StartOffset, EndOffset) of the zip stream into p_objData in
            // blocks of at most 8192 bytes.
            string sMethodName = "readAttachmentBytes";
            // Block size limit for each read.
            Int64 lBlockSize = 8192;

            Int64 lStartOffset = p_objOffsetEntry.StartOffset;
            Int64 lReadLenth = 0;
            // Example: offsets 1000 and 21000 give 20000 bytes, read as 8192, 8192 and then 3616.
            Int64 lEmlSize = p_objOffsetEntry.EndOffset
                  - p_objOffsetEntry.StartOffset;

            System.IO.MemoryStream strmByteStream = null;
            byte[] bytBlock = null;
            try
            {                
                 strmByteStream = new System.IO.MemoryStream();

                // A range smaller than one block is read in a single block of exactly its size.
                if (lEmlSize <= lBlockSize)
                    lBlockSize = lEmlSize;
                long lastPosition = p_objZipFileStream.Position;
                // The read position is set absolutely, so the stream's current position does not
                // matter.
                p_objZipFileStream.Seek(lStartOffset, System.IO.SeekOrigin.Begin);
                // The loop ends when the remaining size reaches 0. A zero-length range skips it,
                // and p_objData becomes an empty array.
                while (lEmlSize > 0)
                {
                    try
                    {
                        bytBlock = new byte[lBlockSize];
                        // Each pass reads and writes lBlockSize bytes, and the counters move by
                        // the same amount.
                        p_objZipFileStream.Read(bytBlock, 0, (int)lBlockSize);
                        strmByteStream.Write(bytBlock, 0, (int)lBlockSize);
                        lReadLenth = lReadLenth + lBlockSize;
                        lEmlSize = lEmlSize - lBlockSize;
                        // The last block is cut to the remaining size. For example, 3616 bytes
                        // left after two full blocks give a final block of 3616.
                        if (lEmlSize <= lBlockSize)
                            lBlockSize = lEmlSize;
                        bytBlock = null;
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, sMethodName, e);
                    }
                }
                try
                {
                    // p_objData is replaced only here; if this fails, the caller's array keeps its
                    // previous value.
                    p_objData = strmByteStream.ToArray();
                    strmByteStream.Close();
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, sMethodName + "[addAttachment:ReadAllBytes ] ", e);
                }
            }
            catch (Exception)
            {               
            }
            finally
            {
                // The memory stream is closed again in the finally; a second close has no effect.
                if(strmByteStream!=null)
                    strmByteStream.Close();
                strmByteStream = null;
                bytBlock = null;
            }
        }


    }
}
