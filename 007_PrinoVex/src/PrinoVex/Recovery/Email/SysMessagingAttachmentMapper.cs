/*
 * Builds one attachment object from a data row whose column names take the form "key,type", where
 * the key before the comma picks which attachment property gets the value. The constructor creates
 * the attachment and resets it through initialize. It then walks the row's columns in table order,
 * parsing each non-null cell and discarding any failure for that column alone. After the loop it
 * lets one key override the hidden flag, names embedded messages of type 4, and fills DisplayName
 * and Extension from FileName when they are missing. The mapper instance keeps no state, so the
 * caller gets the result only through the ref parameter.
 */
using System;
using System.Data;
using TORTEZA.SysMessagingItems;
using log4net;
using logger = Logger;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Defines the Messaging Attachment Mapper methods.
    /// </summary>
    [Serializable]
    public class SysMessagingAttachmentMapper
    {
        /// <summary>
        /// Copies attachment data to CAttachment object.
        /// </summary>
        /// <param name="p_attach"></param>
        /// <returns></returns>
        internal SysMessagingAttachmentMapper(ref TORTEZA.SysMessagingItems.Attachment p_objAttach, DataRow p_attach)
        {
            // Whatever object the caller passed in is replaced, and the caller sees the new
            // attachment through the ref argument.
            p_objAttach = new TORTEZA.SysMessagingItems.Attachment();
            // Gives every property that no column sets a known value of zero, false, null or
            // DateTime.MinValue.
            initialize(p_objAttach);

            // Columns are visited in table order, so when two keys write the same property the
            // later column wins; for example, 3704 followed by 3707 leaves FileName taken from
            // 3707.
            foreach (DataColumn coulumnAttach in p_attach.Table.Columns)
            {
                //Get the attachment dat from object as per the parameter type.
                string strParam = coulumnAttach.ColumnName;
                string[] striParamDitails = null;
                string stripParamName = null;
                string stripParamType = null;

                // A null cell is skipped, and the property keeps its reset value.
                if (p_attach[strParam] != DBNull.Value)
                {
                    // Each column has its own try, so a bad value such as "abc" under 0e20 only
                    // leaves FileSize at 0, and the loop goes on to the next column.
                    try
                    {
                        // A column name without a comma has no element 1, so the indexing throws
                        // and the catch below skips that column; "Embedded" therefore matches only
                        // when a type part follows it.
                        striParamDitails = strParam.Split(',');
                        stripParamName = striParamDitails[0];
                        stripParamType = striParamDitails[1];
                        // Keys are compared case-sensitively, which is why keys containing letters
                        // list both spellings while all-digit keys need only one.
                        switch (stripParamName)
                        {
                            case "0e20":
                            case "0E20":
                                // Numeric values are stored as text and parsed; a cell of any
                                // other type fails the string cast, and the column is skipped.
                                p_objAttach.FileSize = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "0e21":
                            case "0E21":
                                p_objAttach.AttachmentNo = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "3001":
                                p_objAttach.DisplayName = (string)p_attach[coulumnAttach];
                                break;
                            case "3007":
                                p_objAttach.CreationTime = DateTime.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "3008":
                                p_objAttach.LastModificationTime = DateTime.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "3701":
                                // Binary content is taken only when the type part is 0102; other
                                // type parts under 3701 are ignored.
                                if (stripParamType == "0102")
                                {
                                    // readAttachments keeps an attachment only when AsArray or
                                    // EmbeddedMessage is set, so a row without this column or an
                                    // embedded message is dropped.
                                    p_objAttach.AsArray = (byte[])p_attach[coulumnAttach];
                                }
                                break;
                            case "3703":
                                p_objAttach.Extension = (string)p_attach[coulumnAttach];
                                break;
                            case "3704":
                                p_objAttach.FileName = (string)p_attach[coulumnAttach];
                                break;
                            case "3705":
                                p_objAttach.Type = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "3707":
                                // Sets FileName as well as FileNameLong, overriding 3704 when that
                                // column came earlier.
                                p_objAttach.FileName = (string)p_attach[coulumnAttach];
                                p_objAttach.FileNameLong = (string)p_attach[coulumnAttach];
                                break;
                            case "370b":
                            case "370B":
                                p_objAttach.Position = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "370d":
                            case "370D":
                                p_objAttach.PathNameLong = (string)p_attach[coulumnAttach];
                                break;
                            case "370e":
                            case "370E":
                                p_objAttach.MIMEEncoding = (string)p_attach[coulumnAttach];
                                break;
                            case "370f":
                            case "370F":
                                p_objAttach.AdditionalInfo = (byte[])p_attach[coulumnAttach];
                                break;
                            case "3710":
                                p_objAttach.MIMESeq = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "3711":
                                p_objAttach.ContentBase = (string)p_attach[coulumnAttach];
                                break;
                            case "3712":
                                p_objAttach.ContentID = (string)p_attach[coulumnAttach];
                                break;
                            case "3713":
                                p_objAttach.ContentLocation = (string)p_attach[coulumnAttach];
                                break;
                            case "3714":
                                // Any nonzero number means true: "2" gives true and "0" gives
                                // false.
                                p_objAttach.Hidden = (int.Parse((string)p_attach[coulumnAttach]) == 0 ? false : true);
                                break;
                            case "7ffa":
                            case "7FFA":
                                p_objAttach.AttachmentLinkID = int.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "7ffb":
                            case "7FFB":
                                p_objAttach.ExceptionStartTime = DateTime.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "7ffc":
                            case "7FFC":
                                p_objAttach.ExceptionEndTime = DateTime.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "7ffd":
                            case "7FFD":
                                p_objAttach.Flags = long.Parse((string)p_attach[coulumnAttach]);
                                break;
                            case "7fff":
                            case "7FFF":
                                p_objAttach.AttachmentContactPhoto = (int.Parse((string)p_attach[coulumnAttach]) == 0 ? false : true);
                                break;
                            case "Embedded":
                                // The cell must hold a boxed bool; any other type throws, and the
                                // column is skipped.
                                p_objAttach.IsEmbeded = (bool)p_attach[coulumnAttach] ? true : false;
                                break;
                            case "EmbeddedMessageType":
                                // Unboxing needs a boxed int, and the value 4 drives the
                                // embedded-message handling after the loop.
                                p_objAttach.EmbeddedMessageType = (int)p_attach[coulumnAttach];
                                break;
                            case "EmbeddedMessageObj":
                                p_objAttach.EmbeddedMessage = p_attach[coulumnAttach];
                                break;
                            default:
                                break;
                        }//end of switch statement
                    }
                    catch (Exception eEMsg)
                    {
                        eEMsg = null;
                    }
                }//end of if
            }//end of for each loop

            // One try covers both post-loop steps, so an exception in the hidden-flag step also
            // skips the embedded-message step.
            try
            {
                const string cstrKey_7ffe = "7ffe,000b";
                // Runs after the loop, so this key, when present and non-null, overrides any
                // Hidden value set from 3714; the lower-case spelling is tried first, and the
                // upper-case one only when the lower-case column is absent or null.
                if (p_attach.Table.Columns.Contains(cstrKey_7ffe) && p_attach[cstrKey_7ffe] != DBNull.Value)
                {
                    p_objAttach.Hidden = ((int.Parse((string)p_attach[cstrKey_7ffe])) == 0 ? false : true);
                }
                else
                {
                    const string cstrKey_7FFE = "7FFE,000B";
                    if (p_attach.Table.Columns.Contains(cstrKey_7FFE) && p_attach[cstrKey_7FFE] != DBNull.Value)
                    {
                        p_objAttach.Hidden = ((int.Parse((string)p_attach[cstrKey_7FFE])) == 0 ? false : true);
                    }
                }

                const string cstrKey_type = "EmbeddedMessageObj,object";
                int a = p_objAttach.EmbeddedMessageType;
                // When the type is 4, the object cell is cast to Mail and the attachment is named
                // after that message.
                if (a == 4)
                {
                    Mail objMsgNested = (Mail)p_attach[cstrKey_type];

                    if (p_attach.Table.Columns.Contains(cstrKey_type))
                    {
                        // A null or empty subject gives the name "Untitled".
                        if (!string.IsNullOrEmpty(objMsgNested.Subject))
                        {
                            p_objAttach.FileName = PSTReaderManager.TrimString((string)objMsgNested.Subject);
                        }
                        else
                        {
                            p_objAttach.FileName = "Untitled";
                        }
                    }
                    // Set whatever 3703 supplied, so the fallback below never changes it for these
                    // attachments.
                    p_objAttach.Extension = ".msg";
                }

            }
            catch (Exception eType)
            {
                eType = null;
            }

            //Assign default values
            if (String.IsNullOrEmpty(p_objAttach.DisplayName) && !string.IsNullOrEmpty(p_objAttach.FileName))
            {
                p_objAttach.DisplayName = p_objAttach.FileName;
            }
            // Extension comes from the last dot in FileName and keeps the dot, so "report.v2.pdf"
            // gives ".pdf"; a name with no dot leaves Extension null.
            if (String.IsNullOrEmpty(p_objAttach.Extension))
            {
                int nLastIndex = -1;
                if (!string.IsNullOrEmpty(p_objAttach.FileName))
                {
                    if (-1 != (nLastIndex = p_objAttach.FileName.LastIndexOf(".")))
                    {
                        p_objAttach.Extension = p_objAttach.FileName.Substring(nLastIndex);
                    }
                }
            }
        }//end of Attachment constructor.

        /// <summary>
        /// Initialize 
        /// </summary>
        private void initialize(TORTEZA.SysMessagingItems.Attachment p_objAttach)
        {
            // Resets every property the constructor can set, plus PathName, which no column fills;
            // times use DateTime.MinValue because a DateTime cannot be null.
            p_objAttach.IsEmbeded = false;
            p_objAttach.EmbeddedMessage = null;
            p_objAttach.FileSize = 0;
            p_objAttach.Position = 0;
            p_objAttach.Type = 0;
            p_objAttach.AttachmentNo = 0;
            p_objAttach.MIMESeq = 0;
            p_objAttach.AttachmentLinkID = 0;
            p_objAttach.Flags = 0;
            p_objAttach.Hidden = false;
            p_objAttach.AttachmentContactPhoto = false;
            p_objAttach.AsArray = null;
            p_objAttach.AdditionalInfo = null;
            p_objAttach.DisplayName = null;
            p_objAttach.FileName = null;
            p_objAttach.FileNameLong = null;
            p_objAttach.MIMEEncoding = null;
            p_objAttach.PathName = null;
            p_objAttach.PathNameLong = null;
            p_objAttach.ContentID = null;
            p_objAttach.ContentBase = null;
            p_objAttach.ContentLocation = null;
            p_objAttach.Extension = null;
            p_objAttach.CreationTime = DateTime.MinValue;
            p_objAttach.LastModificationTime = DateTime.MinValue;
            p_objAttach.ExceptionEndTime = DateTime.MinValue;
            p_objAttach.ExceptionStartTime = DateTime.MinValue;

        }//end of initialize method.

    }//end of SysMessagingAttachmentMapper class.
}
