using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace Security.Tests.Contracts
{
    public class PluginLoaderTests
    {
        private static readonly string PluginDll = typeof(PluginLoaderTests).Assembly.Location;

        [Fact]
        public void GetReaderLoadsThePluginFactoryAndHandsOnTheParameters()
        {
            // As the examiner calls it: { CreateParam(source, destination), key }.
            object[] parameters = { new CreateParam("/data/box.mbox", "/tmp/dest", null, null), "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" };

            object reader = new TORTEZA.ReaderManager.ReaderManager().GetReader(PluginDll, typeof(PluginReaderFactory).FullName, parameters);

            var reader2 = Assert.IsAssignableFrom<IReader2>(reader);
            Assert.Equal("/data/box.mbox", reader2.m_strSrcFilePath);
            Assert.Equal("/tmp/dest", reader2.m_strDestFolderPath);
        }

        [Fact]
        public void GetWriterLoadsThePluginFactoryAndHandsOnTheParameters()
        {
            object[] parameters = { new CreateWriterParams { p_strPath = "/tmp/out" } };

            object writer = new TORTEZA.WriterManager.WriterManager().GetWriter(PluginDll, typeof(PluginWriterFactory).FullName, parameters);

            Assert.Equal("/tmp/out", Assert.IsType<PluginWriter>(writer).Path);
        }
    }

    internal class PluginReaderFactory : IReaderFactory2
    {
        public override IReader2 CreateInstance(CreateParam p, string key)
            => new PluginReader { m_strSrcFilePath = p.m_strSourcePath, m_strDestFolderPath = p.m_strDestinationPath };
    }

    internal class PluginReader : IReader2
    {
#pragma warning disable 67
        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event AttachmentFound eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;
#pragma warning restore 67
        public string m_strSrcFilePath { get; set; }
        public string m_strDestFolderPath { get; set; }
        public Guid m_ReaderGuid { get; set; }
        public bool Scan(ScanParams p) => false;
        public uint GetAllMailBoxes() => 0;
        public uint GetAllFolders(MailboxID id) => 0;
        public uint GetFolderItems(FolderID id) => 0;
        public uint GetMailList(MailID[] ids) => 0;
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] ids) => 0;
        public Mail GetMail(MailID id) => null;
        public Attachment GetAttachment(AttachmentID id) => null;
        public bool Serialize(string path) => false;
        public bool DeSerialize(string path) => false;
        public bool StopProcess() => false;
        public void Reset() { }
        public Guid GetReaderGuid() => m_ReaderGuid;
        public string GetReaderSubType() => null;
        public uint GetFolderItems(GetParams p, FolderID id) => 0;
        public uint GetMailList(GetParams p, MailID[] ids) => 0;
        public uint GetContactList(GetParams p, ContactID[] ids) => 0;
        public uint GetCalendarList(GetParams p, AppointmentID[] ids) => 0;
        public uint GetNoteList(GetParams p, NoteID[] ids) => 0;
        public uint GetTaskList(GetParams p, TaskID[] ids) => 0;
        public uint GetJournalList(GetParams p, JournalID[] ids) => 0;
        public Mail GetMail(GetParams p, MailID id) => null;
        public ContactItem GetContact(GetParams p, ContactID id) => null;
        public AppointmentItem GetCalendar(GetParams p, AppointmentID id) => null;
        public NoteItem GetNote(GetParams p, NoteID id) => null;
        public TaskItem GetTask(GetParams p, TaskID id) => null;
        public JournalItem GetJournal(GetParams p, JournalID id) => null;
    }

    internal class PluginWriterFactory : IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p) => new PluginWriter { Path = p.p_strPath };
    }

    internal class PluginWriter : IWriter
    {
        public string Path;
#pragma warning disable 67
        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportDriveFull OnExportDriveFull;
#pragma warning restore 67
        public void RaiseOnExportSuccess(ItemInfo i) { }
        public void RaiseOnExportFailure(ItemInfo i) { }
        public void RaiseOnExportDriveFull() { }
        public bool AddFolder(Folder f) => false;
        public bool AddFolderItems(Folder f, GenericMessageItem[] items) => false;
        public bool AddItem(Folder f, CreateParams p) => false;
        public bool AddFolderItems(Folder f, CreateParams[] p) => false;
        public Guid GetWriterID() => Guid.Empty;
        public void Release() { }
    }
}
