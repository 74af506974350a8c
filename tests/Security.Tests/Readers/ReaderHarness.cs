using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Security.Tests.Readers
{
    /// <summary>
    /// Creates a reader the way the examiner does (reader catalogue XML\Reader.xml beside the program,
    /// then ReaderManager.GetReader with a CreateParam and the examiner's key) and records what its events hand on.
    /// </summary>
    internal class ReaderHarness
    {
        internal const string Key = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
        internal readonly List<Mailbox> Mailboxes = new List<Mailbox>();
        internal readonly List<Folder> Folders = new List<Folder>();
        internal readonly List<Mail> Mails = new List<Mail>();
        internal readonly List<ContactItem> Contacts = new List<ContactItem>();
        internal readonly List<object> Attachments = new List<object>();
        internal IReader2 Reader;

        internal static string NewTempDir()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "rd" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        internal static ReaderHarness Open(string p_strReaderName, string p_strSourcePath, string p_strDestPath)
        {
            CreateParam objParam = new CreateParam();
            objParam.m_strSourcePath = p_strSourcePath;
            objParam.m_strDestinationPath = p_strDestPath;
            return Open(p_strReaderName, objParam);
        }

        internal static ReaderHarness Open(string p_strReaderName, CreateParam p_objParam)
        {
            string strBase = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument objDoc = new XmlDocument();
            objDoc.LoadXml(new FileProtection().DecryptXMLFile(Path.Combine(strBase, "XML", "Reader.xml")));
            XmlNode objNode = objDoc.GetElementsByTagName("Reader").Cast<XmlNode>().Single(n => n.Attributes["Name"].Value == p_strReaderName);

            object objReader = new TORTEZA.ReaderManager.ReaderManager().GetReader(
                Path.Combine(strBase, objNode.Attributes["Dll"].Value), objNode.Attributes["ClassName"].Value, new object[] { p_objParam, Key });

            ReaderHarness objHarness = new ReaderHarness();
            objHarness.Reader = (IReader2)objReader;
            IReader objReader1 = objHarness.Reader;
            objReader1.eGetMailbox += o => { lock (objHarness) objHarness.Mailboxes.Add((Mailbox)o); };
            objReader1.eGetFolder += o => { lock (objHarness) objHarness.Folders.Add((Folder)o); };
            objReader1.eGetMail += o => { lock (objHarness) objHarness.Mails.Add((Mail)o); };
            objReader1.eGetAttachment += o => { lock (objHarness) objHarness.Attachments.Add(o); };
            objHarness.Reader.eventContactFound += o => { lock (objHarness) objHarness.Contacts.Add(o); };
            return objHarness;
        }

        internal bool Scan(ScanType p_objScanType)
        {
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            objCheck.bCkhContact = true;
            ScanParams objParams = new ScanParams(p_objScanType, 1, Mode.Tree, objCheck, null);
            return ((IReader)Reader).Scan(objParams);
        }

        internal Mail MailWithSubject(string p_strSubject)
        {
            return Mails.Single(m => m.Subject == p_strSubject);
        }
    }
}
