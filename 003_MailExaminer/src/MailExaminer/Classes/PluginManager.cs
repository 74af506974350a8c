/*
 * Reads plugin catalogues from XML files and turns each matching element into a details record,
 * with one list for readers and one for writers. Each lookup method checks that the file exists,
 * loads it with external resolution switched off, and collects every element with the reader or
 * writer tag. It keeps only elements that carry all six required attributes. Icon file names are
 * resolved against a fixed icon folder and checked on disk. Failures do not reach the caller: they
 * go to a logger that the static constructor creates once and all instances share, and the caller
 * gets whatever list was built.
 */
#region USING_DIRECTIVES

using System;
using System.Xml;
using System.Collections;
using System.IO;
using Logger;

#endregion USING_DIRECTIVES

namespace MailExaminer.Classes
{
    /// <summary>
    /// Manage Reader and Writer Plugins.
    /// </summary>
    internal class PluginManager
    {
        #region Public Declaration

        /// <summary>
        /// Passed as the class argument on every log call made here, so all entries from this
        /// manager carry the same name.
        /// </summary>
        public const string CLASS_NAME = "MailExaminer";

        /// <summary>
        /// Shared by all instances and by both lookup methods; because it is public and static,
        /// other code can also log through it.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        #endregion Public Declaration

        /// <summary>
        /// Plain record that GetReaders fills, one instance per accepted reader element.
        /// </summary>
        internal class ReaderDetails
        {
            #region Internal Declaration

            internal String Name;
            internal String Extensions;
            internal String DllName;
            internal String IconPath;
            internal String Description;
            internal String Version;

            #endregion Internal Declaration

            #region Constructor

            /// <summary>
            /// Every field starts empty rather than null; GetReaders overwrites all of them and
            /// sets IconPath to null when the icon is not on disk.
            /// </summary>
            public ReaderDetails()
            {
                Name = string.Empty;
                Extensions = string.Empty;
                DllName = string.Empty;
                IconPath = string.Empty;
                Description = string.Empty;
                Version = string.Empty;
            }

            #endregion Constructor
        }

        /// <summary>
        /// Has the same fields as ReaderDetails, but as a separate type its instances can be told
        /// apart from reader records.
        /// </summary>
        internal class WriterDetails
        {
            #region Internal Declaration

            internal String Name;
            internal String Extensions;
            internal String DllName;
            internal String IconPath;
            internal String Description;
            internal String Version;

            #endregion Internal Declaration

            #region Constructor

            /// <summary>
            /// As with ReaderDetails, GetWriters may later set IconPath to null.
            /// </summary>
            public WriterDetails()
            {
                Name = string.Empty;
                Extensions = string.Empty;
                DllName = string.Empty;
                IconPath = string.Empty;
                Description = string.Empty;
                Version = string.Empty;
            }

            #endregion Constructor
        }


        #region Constructor

        /// <summary>
        /// Runs once before the class is first used, so the logger exists before either lookup
        /// method can log.
        /// </summary>
        static PluginManager()
        {
            m_objLogFile = new ExceptionLogger("");
        }
        #endregion Constructor

        /// <summary>
        /// Get Readers.
        /// </summary>
        /// <param name="ReaderXmlFilePath">String Containing Reader Xml File Path (File path + file name)</param>
        /// <returns>Arraylist object containing details of readers</returns>
        internal ArrayList GetReaders(string ReaderXmlFilePath)
        {
            // Created before the try so it can be returned even when loading fails; the caller
            // then gets an empty list instead of an exception.
            ArrayList objReaderArrayList = new ArrayList();
            try
            {
                //Step : Check if Reader Xml file is there or not
                if (File.Exists(ReaderXmlFilePath) == false)
                    throw new Exception("Unable to find readers xml file at location:'" + ReaderXmlFilePath + "'");

                //Step : Load The XmlDoc
                XmlDocument objXmlDoc = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities.
                objXmlDoc.XmlResolver = null;
                // Load throws on malformed XML; the catch below logs the error and the empty list
                // is returned.
                objXmlDoc.Load(ReaderXmlFilePath);

                //Step : Find the readers tag
                XmlNodeList objXmlNodeList = objXmlDoc.GetElementsByTagName(MessageClass.Reader.TAG_NAME);
                // GetElementsByTagName matches the tag at any depth, so it does not matter where
                // reader elements are nested; finding none is treated as an error and logged.
                if (objXmlNodeList != null && objXmlNodeList.Count > 0)
                {
                    String strName;			//Name of the parser
                    String strExtensions;	//Supportted Extensions
                    String strDllName;		//Name of the classlibary DLL
                    String strIconFileName;	//Name of the Icon File
                    String strIconPath;		//Path of the Icon File
                    String strDescription;	//Description of the reader	
                    String strVersion;	    //Version of the reader	
                    foreach (XmlNode objXmlNode in objXmlNodeList)
                    {
                        // An element missing any of the six attributes is skipped without a log
                        // entry; duplicate entries are all kept, in document order.
                        if (objXmlNode != null && objXmlNode.Name == MessageClass.Reader.TAG_NAME
                            && objXmlNode.Attributes[MessageClass.Reader.NAME] != null
                            && objXmlNode.Attributes[MessageClass.Reader.EXTENSIONS] != null
                            && objXmlNode.Attributes[MessageClass.Reader.DLL] != null
                            && objXmlNode.Attributes[MessageClass.Reader.ICON] != null
                            && objXmlNode.Attributes[MessageClass.Reader.Description] != null
                            && objXmlNode.Attributes[MessageClass.Reader.VERSION] != null)
                        {
                            strName = objXmlNode.Attributes[MessageClass.Reader.NAME].Value;
                            strExtensions = objXmlNode.Attributes[MessageClass.Reader.EXTENSIONS].Value;
                            strDllName = objXmlNode.Attributes[MessageClass.Reader.DLL].Value;
                            strVersion = objXmlNode.Attributes[MessageClass.Reader.VERSION].Value;
                            strIconFileName = objXmlNode.Attributes[MessageClass.Reader.ICON].Value;
                            // Reset for each element so an icon path from an earlier element
                            // cannot carry over.
                            strIconPath = null;
                            strDescription = objXmlNode.Attributes[MessageClass.Reader.Description].Value;

                            // The path is plain concatenation: icon "a.ico" gives ICON_PATH
                            // followed directly by "a.ico". No separator is added, so ICON_PATH
                            // must end with one.
                            if (File.Exists(MessageClass.Reader.ICON_PATH + strIconFileName) == true)
                            {
                                strIconPath = MessageClass.Reader.ICON_PATH + strIconFileName;
                            }
                            else
                            {
                                // A missing icon is not fatal: the reader is still added, with a
                                // null IconPath.
                                m_objLogFile.LogError(CLASS_NAME, "GetReaders", "Unable to find icon '" + strIconFileName + "' at location '" + strIconPath + "'");
                            }
                            ReaderDetails objReaderDetails = new ReaderDetails();
                            objReaderDetails.Name = strName;
                            // Extensions is kept as the raw attribute text and is not split here.
                            objReaderDetails.Extensions = strExtensions;
                            objReaderDetails.DllName = strDllName;
                            objReaderDetails.IconPath = strIconPath;
                            objReaderDetails.Description = strDescription;
                            objReaderDetails.Version = strVersion;
                            // ArrayList holds objects, so callers must cast entries back to
                            // ReaderDetails.
                            objReaderArrayList.Add(objReaderDetails);
                        }
                    }
                }
                else
                {
                    throw new Exception("Unable to find tag '" + MessageClass.Reader.TAG_NAME + "' in readers xml file.");
                }
            }
            catch (Exception objException)
            {
                // Every failure above ends here, including the missing-file and missing-tag errors
                // thrown on purpose; nothing is rethrown.
                m_objLogFile.LogError(CLASS_NAME, "GetReaders", objException);
            }
            return objReaderArrayList;
        }

        /// <summary>
        /// Get Writers
        /// </summary>
        /// <param name="WriterXmlFilePath">String Containg Writer Xml File Path (File path + file name)</param>
        /// <returns>Arraylist object containing details of writers</returns>
        internal ArrayList GetWriters(string WriterXmlFilePath)
        {
            // Built before the try, as in GetReaders, so that a failure still returns a list,
            // possibly empty.
            ArrayList objWriterArrayList = new ArrayList();
            try
            {
                //Step : Check if Writers Xml file is there or not
                if (File.Exists(WriterXmlFilePath) == false)
                    throw new Exception("Unable to find writers xml file at location:'" + WriterXmlFilePath + "'");

                //Step : Load The XmlDoc
                XmlDocument objXmlDoc = new XmlDocument();
                // External DTDs and entities are not resolved while the writers file loads.
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(WriterXmlFilePath);

                //Step : Find the Writers tag
                XmlNodeList objXmlNodeList = objXmlDoc.GetElementsByTagName(MessageClass.Writer.TAG_NAME);
                // Writer elements are matched at any depth; a file with none is logged as an error
                // and yields an empty list.
                if (objXmlNodeList != null && objXmlNodeList.Count > 0)
                {
                    String strName;			//Name of the parser
                    String strExtensions;	//Supportted Extensions
                    String strDllName;		//Name of the classlibary DLL
                    String strIconFileName;	//Name of the Icon File
                    String strIconPath;		//Path of the Icon File
                    String strDescription;	//Description of the writer	
                    String strVersion;

                    foreach (XmlNode objXmlNode in objXmlNodeList)
                    {
                        // All six writer attributes must be present, or the element is silently
                        // skipped.
                        if (objXmlNode != null && objXmlNode.Name == MessageClass.Writer.TAG_NAME &&
                            objXmlNode.Attributes[MessageClass.Writer.NAME] != null &&
                            objXmlNode.Attributes[MessageClass.Writer.EXTENSIONS] != null &&
                            objXmlNode.Attributes[MessageClass.Writer.DLL] != null &&
                            objXmlNode.Attributes[MessageClass.Writer.ICON] != null &&
                            objXmlNode.Attributes[MessageClass.Writer.Description] != null &&
                            objXmlNode.Attributes[MessageClass.Writer.VERSION] != null)
                        {
                            strName = objXmlNode.Attributes[MessageClass.Writer.NAME].Value;
                            strExtensions = objXmlNode.Attributes[MessageClass.Writer.EXTENSIONS].Value;
                            strDllName = objXmlNode.Attributes[MessageClass.Writer.DLL].Value;
                            strVersion = objXmlNode.Attributes[MessageClass.Writer.VERSION].Value;
                            strIconFileName = objXmlNode.Attributes[MessageClass.Writer.ICON].Value;
                            // Cleared for each element so a previous writer's icon path is not
                            // reused.
                            strIconPath = null;
                            strDescription = objXmlNode.Attributes[MessageClass.Writer.Description].Value;

                            // Built by joining ICON_PATH and the file name with no separator added
                            // in between.
                            if (File.Exists(MessageClass.Writer.ICON_PATH + strIconFileName) == true)
                            {
                                strIconPath = MessageClass.Writer.ICON_PATH + strIconFileName;
                            }
                            else
                            {
                                // The writer is still added after this log entry, with a null
                                // IconPath.
                                m_objLogFile.LogError(CLASS_NAME, "GetReaders", "Unable to find icon '" + strIconFileName + "' at location '" + strIconPath + "'");
                            }
                            WriterDetails objWriterDetails = new WriterDetails();
                            objWriterDetails.Name = strName;
                            objWriterDetails.Extensions = strExtensions;
                            objWriterDetails.DllName = strDllName;
                            objWriterDetails.IconPath = strIconPath;
                            objWriterDetails.Description = strDescription;
                            objWriterDetails.Version = strVersion;
                            // Callers must cast the entries back to WriterDetails.
                            objWriterArrayList.Add(objWriterDetails);
                        }
                    }
                }
                else
                {
                    throw new Exception("Unable to find tag '" + MessageClass.Writer.TAG_NAME + "' in writers xml file.");
                }
            }
            catch (Exception objException)
            {
                // Errors are logged and swallowed, so a missing or malformed writers file results
                // in an empty list.
                m_objLogFile.LogError(CLASS_NAME, "GetReaders", objException);
            }
            // Contains only WriterDetails objects, in document order.
            return objWriterArrayList;
        }
    }
}
