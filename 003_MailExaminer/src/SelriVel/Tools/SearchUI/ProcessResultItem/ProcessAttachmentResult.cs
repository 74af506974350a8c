/*
 * Supplies display values for attachment rows in search results. The property getter handles
 * FILENAME and FILESIZE itself, ignoring letter case, and passes every other property name to the
 * base class. The size comes from the embedded mail's Size when the attachment is embedded, and
 * otherwise from the attachment's FileSize, always as a string with "0" as the fallback. File
 * names fall back to "Untitled", and embedded messages get a sanitized name ending in ".eml". Most
 * methods catch and log exceptions through SearchUserControl.LogError and then return whatever
 * value they had reached.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using TORTEZA.SysMessagingItems;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    /// <summary>
    /// Overrides only tryGetPropertyValue; all other result-item behaviour comes from
    /// ProcessResultItem.
    /// </summary>
    public class ProcessAttachmentResult : ProcessResultItem
    {
        #region class variables

        /*holds the name of the class used for logging*/
        private const string CLASS_NAME = "ProcessAttachmentResult";

        #endregion

        /// <summary>
        /// A Constructor 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProcessAttachmentResult()
            : base()
        {
            
        }

        /// <summary>
        /// Gets the property value of the specified object
        /// </summary>
        /// <param name="p_objectToInsert">the object</param>
        /// <param name="p_propertyName">the name of the property</param>
        /// <returns>the value, null if any error</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
        {
            object returnValue = null;
            try
            {
                // A null or empty property name returns null without calling the base class.
                if (string.IsNullOrEmpty(p_propertyName))
                {
                    return returnValue;
                }

                // ToUpper makes "FileName" and "filename" reach the same case; the original casing
                // is still what gets passed to the base class.
                switch (p_propertyName.ToUpper())
                {
                    case "FILENAME":
                        returnValue = GetFileNameForEmbededFile(p_objectToInsert);
                        break;

                    case "FILESIZE":
                        returnValue = CalCulateSizeOfAttachment(p_objectToInsert);
                        break;

                    default:
                        returnValue = base.tryGetPropertyValue(p_objectToInsert, p_propertyName);
                        break;
                }
            }
            catch (Exception exception)
            {
                // After an exception, returnValue may still be null, so the caller receives null.
                SearchUserControl.LogError(CLASS_NAME, "tryGetPropertyValue", exception);
            }
            return returnValue;
        }

        /// <summary>
        /// cals clculate size of attachment
        /// </summary>
        /// <param name="p_objToAdd">the attachment object</param>
        /// <returns>the size as string, "0" if unknown</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CalCulateSizeOfAttachment(object p_objToAdd)
        {
            Attachment attachment = null;
            // The size is returned as a string; "0" covers non-attachment objects, embedded items
            // that are not Mail, and zero-size files.
            string valueToReturn = "0";//By default, initialized with "0" as string
            Mail embedMailMessage = null;
            try
            {
                if (! (p_objToAdd is Attachment))
                {
                    return valueToReturn;
                }

                attachment = (Attachment)p_objToAdd;
                // Embedded attachments never use FileSize; they report the embedded Mail's Size,
                // and embedded content of any other type yields "0".
                if (attachment.IsEmbeded)
                {
                    if (attachment.EmbeddedMessage is Mail)
                    {
                        embedMailMessage = (Mail)attachment.EmbeddedMessage;
                        if (embedMailMessage != null)
                        {
                            return Convert.ToString(embedMailMessage.Size);
                        }
                    }
                    return valueToReturn;
                }
                
                if (attachment.FileSize == 0)
                {
                    return valueToReturn;
                }
                return Convert.ToString(attachment.FileSize);
            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "CalCllateSizeOfAttachment", exception);
            }
            finally
            {
                // Clearing the parameter and the local only drops this method's own references;
                // the caller's object is untouched.
                p_objToAdd = null;
                attachment = null;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Gets the file name for EmbededFile
        /// </summary>
        /// <param name="p_objToAdd">the attachment object to insert</param>
        /// <returns>the file name</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFileNameForEmbededFile(object p_objToAdd)
        {
            string returnValueFileName = string.Empty;
            Attachment attachment = null;
            try
            {
                // A null input returns an empty string without logging, while a non-Attachment
                // object is logged as an error and also yields an empty string.
                if (p_objToAdd == null)
                {
                    return returnValueFileName;
                }

                if (!(p_objToAdd is Attachment))
                {
                    string msgLogError = "Can not handle attachment of type : " + p_objToAdd.GetType();
                    SearchUserControl.LogError(CLASS_NAME, "GetFileNameForEmbededFile", new Exception(msgLogError));
                    msgLogError = null;
                    return returnValueFileName;
                }

                attachment = (Attachment)p_objToAdd;
                returnValueFileName = attachment.FileName;
                // An empty FileName becomes "Untitled", so an embedded item with no name ends up
                // as "Untitled.eml".
                if (string.IsNullOrEmpty(returnValueFileName))
                {
                    returnValueFileName = "Untitled";
                }

                if (attachment.IsEmbeded)
                {
                    // REPLACE_ANY_WAY appends ".eml" even when the name already has an extension,
                    // e.g. "report.msg" becomes "report.msg.eml".
                    returnValueFileName = InitializeFileName(returnValueFileName, enum_AddExtensionType.REPLACE_ANY_WAY);

                    if (string.IsNullOrEmpty(returnValueFileName))
                    {
                        Mail embedMail = (Mail)attachment.EmbeddedMessage;
                        returnValueFileName = embedMail.Subject;
                        // Here the subject keeps any extension it already has, and gets ".eml"
                        // only when it has none, e.g. "a/b" becomes "a_b.eml".
                        returnValueFileName = InitializeFileName(returnValueFileName, enum_AddExtensionType.CHECK_AND_ADD_DEFAULT);
                    }
                }
            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFileNameForEmbededFile", exception);
            }
            finally
            {
                p_objToAdd = null;
                attachment = null;
            }
            return returnValueFileName;
        }

        /// <summary>
        /// CHECK_AND_ADD_DEFAULT adds ".eml" only when Path.GetExtension finds no extension;
        /// REPLACE_ANY_WAY always appends it.
        /// </summary>
        private enum enum_AddExtensionType
        {
            CHECK_AND_ADD_DEFAULT = 0,
            REPLACE_ANY_WAY = 1,
        }

        /// <summary>
        /// Init file name . 
        /// </summary>
        /// <param name="p_fileName">the file name</param>
        /// <param name="p_addExtensionType">how the extension is added</param>
        /// <returns>the initialized file name</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string InitializeFileName(string p_fileName, enum_AddExtensionType p_addExtensionType)
        {
            try
            {
                // Null or empty names skip all processing and come back unchanged.
                if (!string.IsNullOrEmpty(p_fileName))
                {
                    // Trailing NUL characters are trimmed before sanitizing, so they are removed
                    // instead of being turned into underscores.
                    p_fileName = p_fileName.TrimEnd(new char[] { '\0' });
                    p_fileName = RemoveInvalidCharsFromFileName(p_fileName);

                    switch (p_addExtensionType)
                    {
                        case enum_AddExtensionType.CHECK_AND_ADD_DEFAULT:
                            string fileExtension = string.Empty;
                            fileExtension = Path.GetExtension(p_fileName);

                            if (string.IsNullOrEmpty(fileExtension))
                            {
                                p_fileName = p_fileName + ".eml";
                            }
                            break;

                        case enum_AddExtensionType.REPLACE_ANY_WAY:
                            string fileContent = string.Empty;
                            // Sanitizing has already turned directory and volume separators into
                            // underscores, so Path.GetFileName normally returns the whole name.
                            fileContent = Path.GetFileName(p_fileName);
                            p_fileName = fileContent + ".eml";
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "InitializeFileName", exception);
            }
            return p_fileName;
        }
        /// <summary>
        /// Removes invalid characters from file name
        /// </summary>
        /// <param name="filename">the file name</param>
        /// <returns>the new file name without any invalid characters</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            string modifeidFileName = filename;
            // Every character returned by GetInvalidFileNameChars is replaced with '_'. A null
            // argument throws here, because this public method has no try block; this class's own
            // caller passes only non-empty names.
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                modifeidFileName = modifeidFileName.Replace(c, '_');
            }

            //TO filename length more than 250
            if (modifeidFileName.Length > 250)
            {
                // Truncation keeps the first 250 characters and runs before ".eml" is appended, so
                // a final embedded name can reach 254 characters.
                modifeidFileName = modifeidFileName.Substring(0, 250);
            }

            return modifeidFileName;
        }
    }
}
