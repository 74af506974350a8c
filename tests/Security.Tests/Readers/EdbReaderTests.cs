using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Readers
{
    public class EdbReaderTests
    {
        /// <summary>
        /// The database header page of an ESE file: signature 0x89ABCDEF at offset 4, page size at offset 236.
        /// </summary>
        internal static byte[] Header(int p_intPageSize)
        {
            byte[] btHeader = new byte[Math.Max(p_intPageSize, 4096)];
            BitConverter.GetBytes(0x89ABCDEF).CopyTo(btHeader, 4);
            BitConverter.GetBytes(0x620).CopyTo(btHeader, 8);
            BitConverter.GetBytes(p_intPageSize).CopyTo(btHeader, 236);
            return btHeader;
        }

        /// <summary>
        /// A column of a test table: id (1-127: fixed, declared first; 128 and up: variable size), JET column
        /// type (4 long, 9 binary, 10 text), name.
        /// </summary>
        internal class Column
        {
            internal int Id, Type;
            internal string Name;
            internal Column(int p_intId, int p_intType, string p_strName) { Id = p_intId; Type = p_intType; Name = p_strName; }
        }

        /// <summary>
        /// A tagged column value of a row: column id and data, stored behind a flag byte (0x02: compressed).
        /// </summary>
        internal class Tagged
        {
            internal int Id;
            internal byte[] Data;
            internal Tagged(int p_intId, byte[] p_btCompressed) { Id = p_intId; Data = new byte[] { 2 }.Concat(p_btCompressed).ToArray(); }
        }

        /// <summary>
        /// Builds a small Exchange 2000/2003 (4 KiB pages) or 2007 (8 KiB pages) private store: the header page and its shadow,
        /// the catalogue MSysObjects at page 4 and one leaf page per table (page 5, 6, ...), each a root
        /// and leaf at once. Every record is its key and a data record of fixed (long) and variable-size columns.
        /// </summary>
        internal class EdbBuilder
        {
            private const int HeaderSize = 40;
            private readonly int PageSize;
            private readonly List<KeyValuePair<string, Column[]>> m_lstTables = new List<KeyValuePair<string, Column[]>>();
            private readonly Dictionary<string, List<KeyValuePair<byte[], object[]>>> m_dictRows = new Dictionary<string, List<KeyValuePair<byte[], object[]>>>();

            internal EdbBuilder(int p_intPageSize)
            {
                PageSize = p_intPageSize;
            }

            internal void Table(string p_strName, params Column[] p_objColumns)
            {
                m_lstTables.Add(new KeyValuePair<string, Column[]>(p_strName, p_objColumns));
                m_dictRows[p_strName] = new List<KeyValuePair<byte[], object[]>>();
            }

            /// <param name="p_btKey">key of the record</param>
            /// <param name="p_objValues">string (text) or byte[] (binary) per column</param>
            internal void Row(string p_strTable, byte[] p_btKey, params object[] p_objValues)
            {
                m_dictRows[p_strTable].Add(new KeyValuePair<byte[], object[]>(p_btKey, p_objValues));
            }

            internal byte[] Build()
            {
                List<byte[]> lstCatalog = new List<byte[]>();
                List<byte[]> lstPages = new List<byte[]>();
                for (int t = 0; t < m_lstTables.Count; t++)
                {
                    int intObjId = 10 + t, intRootPage = 5 + t;
                    lstCatalog.Add(CatalogRecord(intObjId, 1, intObjId, intRootPage, 0, m_lstTables[t].Key));
                    foreach (Column objColumn in m_lstTables[t].Value)
                        lstCatalog.Add(CatalogRecord(intObjId, 2, objColumn.Id, objColumn.Type, objColumn.Type == 10 ? 255 : 0, objColumn.Name));
                    int intFixed = m_lstTables[t].Value.Count(c => c.Id < 128);
                    List<byte[]> lstRecords = m_dictRows[m_lstTables[t].Key].Select(r => Record(r.Key, (byte)intFixed,
                        r.Value.Take(intFixed).SelectMany(v => BitConverter.GetBytes((int)v)).ToArray(),
                        r.Value.Skip(intFixed).Where(v => !(v is Tagged)).Select(Bytes).ToArray(), r.Value.OfType<Tagged>().ToArray())).ToList();
                    lstPages.Add(Page(intObjId, lstRecords));
                }
                MemoryStream objFile = new MemoryStream();
                byte[] btHeader = Header(PageSize == 4096 ? 0 : PageSize);
                objFile.Write(btHeader, 0, btHeader.Length);
                objFile.Write(btHeader, 0, btHeader.Length);
                for (int intPage = 1; intPage <= 3; intPage++)
                    objFile.Write(new byte[PageSize], 0, PageSize);
                byte[] btCatalog = Page(2, lstCatalog);
                objFile.Write(btCatalog, 0, PageSize);
                foreach (byte[] btPage in lstPages)
                    objFile.Write(btPage, 0, PageSize);
                return objFile.ToArray();
            }

            private static byte[] Bytes(object p_objValue)
            {
                return p_objValue as byte[] ?? Encoding.Unicode.GetBytes((string)p_objValue);
            }

            /// <summary>
            /// A catalogue record: the fixed columns ObjidTable, Type, Id, ColtypOrPgnoFDP, SpaceUsage, Flags,
            /// PagesOrLocale, RootFlag, RecordOffset, LCMapFlags, and the name as the one variable-size column.
            /// </summary>
            private static byte[] CatalogRecord(int p_intTable, short p_i16Type, int p_intId, int p_intColtypOrPage, int p_intLength, string p_strName)
            {
                MemoryStream objFixed = new MemoryStream();
                BinaryWriter objWriter = new BinaryWriter(objFixed);
                objWriter.Write(p_intTable); objWriter.Write(p_i16Type); objWriter.Write(p_intId); objWriter.Write(p_intColtypOrPage);
                objWriter.Write(p_intLength); objWriter.Write(0); objWriter.Write(1200); objWriter.Write((byte)0); objWriter.Write((short)0); objWriter.Write(0);
                return Record(BitConverter.GetBytes(p_intId), 10, objFixed.ToArray(), new byte[][] { Encoding.ASCII.GetBytes(p_strName) }, new Tagged[0]);
            }

            /// <summary>
            /// Key size and key, then the data record: last fixed column id, last variable column id, offset of
            /// the variable part, the fixed data, the end offsets of the variable columns and their data, then
            /// the tagged columns: (column id, offset with 0x4000 = flag byte present) each, and their data.
            /// </summary>
            private static byte[] Record(byte[] p_btKey, byte p_btLastFixed, byte[] p_btFixed, byte[][] p_btVariable, Tagged[] p_objTagged)
            {
                MemoryStream objRecord = new MemoryStream();
                BinaryWriter objWriter = new BinaryWriter(objRecord);
                objWriter.Write((short)p_btKey.Length); objWriter.Write(p_btKey);
                objWriter.Write(p_btLastFixed); objWriter.Write((byte)(127 + p_btVariable.Length)); objWriter.Write((short)(4 + p_btFixed.Length));
                objWriter.Write(p_btFixed);
                int intEnd = 0;
                foreach (byte[] btValue in p_btVariable)
                    objWriter.Write((short)(intEnd += btValue.Length));
                foreach (byte[] btValue in p_btVariable)
                    objWriter.Write(btValue);
                int intOffset = 4 * p_objTagged.Length;
                foreach (Tagged objTagged in p_objTagged)
                {
                    objWriter.Write((short)objTagged.Id); objWriter.Write((short)(intOffset | 0x4000));
                    intOffset += objTagged.Data.Length;
                }
                foreach (Tagged objTagged in p_objTagged)
                    objWriter.Write(objTagged.Data);
                return objRecord.ToArray();
            }

            /// <summary>
            /// A leaf page that is also the root of its tree: header (FDP object id, tag count, flags) and the
            /// records, addressed by the tags at the end of the page (tag 0 empty).
            /// </summary>
            private byte[] Page(int p_intObjId, List<byte[]> p_lstRecords)
            {
                byte[] btPage = new byte[PageSize];
                BitConverter.GetBytes(p_intObjId).CopyTo(btPage, 24);
                BitConverter.GetBytes((short)(p_lstRecords.Count + 1)).CopyTo(btPage, 34);
                BitConverter.GetBytes(0x0803).CopyTo(btPage, 36);
                int intOffset = 16;
                for (int i = 0; i < p_lstRecords.Count; i++)
                {
                    Array.Copy(p_lstRecords[i], 0, btPage, HeaderSize + intOffset, p_lstRecords[i].Length);
                    int intTag = PageSize - 4 * (i + 2);
                    BitConverter.GetBytes((short)p_lstRecords[i].Length).CopyTo(btPage, intTag);
                    BitConverter.GetBytes((short)intOffset).CopyTo(btPage, intTag + 2);
                    intOffset += p_lstRecords[i].Length;
                }
                return btPage;
            }
        }

        /// <summary>
        /// An 8-byte Exchange id (mailbox, folder, message, attachment).
        /// </summary>
        internal static byte[] Id(byte p_btLast)
        {
            return new byte[] { 1, 0, 0, 0, 0, 0, 0, p_btLast };
        }

        /// <summary>
        /// ESE 7-bit compression of ASCII text: 0x08 with the used bits of the last byte - 1, then 7 bits a character.
        /// </summary>
        internal static byte[] SevenBit(string p_strText)
        {
            int intBits = p_strText.Length * 7;
            byte[] btData = new byte[1 + (intBits + 7) / 8];
            for (int i = 0; i < intBits; i++)
                btData[1 + i / 8] |= (byte)(((p_strText[i / 7] >> (i % 7)) & 1) << (i % 8));
            btData[0] = (byte)(0x08 | ((intBits % 8 == 0 ? 8 : intBits % 8) - 1));
            return btData;
        }

        /// <summary>
        /// Key of a Msg or attachment record: 0x7F, the id and the length byte of the 8-byte segment.
        /// </summary>
        internal static byte[] Key(byte p_btLast)
        {
            return new byte[] { 0x7F }.Concat(Id(p_btLast)).Concat(new byte[] { 8 }).ToArray();
        }

        /// <summary>
        /// A private store with the tables the reader names: mailbox Alice, folders Top of Information Store,
        /// Inbox (view table 1-2) and Contacts (1-3); in Msg a mail (sender, 7-bit compressed body, an
        /// attachment in 1-23) and a contact (XPRESS compressed name). The sender's display name may be
        /// empty, and the Msg table may lack the code page column L3fde.
        /// </summary>
        internal static string BuildStore(int p_intPageSize = 4096, string p_strName = "priv1.edb", string p_strSenderName = "Alice Example", bool p_blCodePage = true)
        {
            int intSkip = p_blCodePage ? 0 : 1;
            EdbBuilder objBuilder = new EdbBuilder(p_intPageSize);
            objBuilder.Table("Mailbox", new Column(128, 10, "S3001"), new Column(129, 9, "Q6764"));
            objBuilder.Table("Folders", new Column(128, 10, "S3001"), new Column(129, 9, "Q6748"), new Column(130, 9, "Q6749"), new Column(131, 9, "Q6764"), new Column(132, 10, "S3613"));
            objBuilder.Table("1-2", new Column(128, 9, "Q6748"), new Column(129, 9, "N67b0"), new Column(130, 10, "S42"), new Column(131, 10, "Se1d"));
            objBuilder.Table("1-3", new Column(128, 9, "Q6748"), new Column(129, 9, "N67b0"));
            objBuilder.Table("Msg", new[] { new Column(1, 4, "L3fde"), new Column(128, 9, "N67b0"), new Column(129, 10, "S3003"), new Column(130, 9, "N67b3"), new Column(131, 9, "N67b6"),
                new Column(256, 12, "S1000"), new Column(257, 12, "S3001") }.Skip(intSkip).ToArray());
            objBuilder.Table("1-23", new Column(128, 9, "Q3f88"), new Column(129, 10, "S3707"), new Column(130, 9, "N3701"));
            objBuilder.Row("Mailbox", Id(0x20), "Alice", Id(0x20));
            objBuilder.Row("Folders", Id(1), "Top of Information Store", Id(1), Id(9), Id(0x20), "");
            objBuilder.Row("Folders", Id(2), "Inbox", Id(2), Id(1), Id(0x20), "IPF.Note");
            objBuilder.Row("Folders", Id(3), "Contacts", Id(3), Id(1), Id(0x20), "IPF.Contact");
            objBuilder.Row("1-2", Id(0x10), Id(2), Id(0x10), "Alice Example", "First");
            objBuilder.Row("1-3", Id(0x11), Id(3), Id(0x11));
            byte[] btSender = new byte[] { 0, 0, 0, 0, (byte)p_strSenderName.Length }.Concat(Encoding.ASCII.GetBytes(p_strSenderName)).Concat(new byte[] { 17 }).Concat(Encoding.ASCII.GetBytes("alice@example.com")).ToArray();
            objBuilder.Row("Msg", Key(0x10), new object[] { 1252, Id(0x10), "", Id(0x30).Concat(new byte[4]).ToArray(), btSender, new Tagged(256, SevenBit("Hello Bob")) }.Skip(intSkip).ToArray());
            objBuilder.Row("1-23", Key(0x30), Id(0x30), "note.txt", Encoding.ASCII.GetBytes("note text"));
            // XPRESS: 0x18, size 14, flags (8 literals, then a match), "Dan " in UTF-16, match of 6 bytes 8 back.
            byte[] btXpress = { 0x18, 14, 0, 0, 0, 0x80, 0, 0x44, 0, 0x61, 0, 0x6E, 0, 0x20, 0, 0x3B, 0 };
            objBuilder.Row("Msg", Key(0x11), new object[] { 1252, Id(0x11), "dan@example.com", new Tagged(257, btXpress) }.Skip(intSkip).ToArray());
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, p_strName);
            File.WriteAllBytes(strSource, objBuilder.Build());
            return strSource;
        }

        [Fact]
        public void ScanReadsMailboxFoldersMailAttachmentAndContact()
        {
            string strSource = BuildStore();
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal("Alice", objHarness.Mailboxes.Single().m_strMailboxName);
            Assert.Equal(new[] { "Top of Information Store", "Inbox", "Contacts" }, objHarness.Folders.Select(f => f.m_strFolderName).ToArray());

            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[1].m_objFolderID));
            Mail objMail = objHarness.Mails.Single();
            Assert.Equal("First", objMail.Subject);
            Assert.Equal("alice@example.com", objMail.SenderEmailAddress);
            Assert.Equal("Hello Bob", objMail.Body);
            Attachment objAttachment = ((IReader)objHarness.Reader).GetAttachment(((Attachment)objMail.Attachments.Cast<object>().Single()).Attachment_ID);
            Assert.Equal("note.txt", objAttachment.FileName);
            Assert.Equal("note text", Encoding.ASCII.GetString(objAttachment.AsArray));

            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[2].m_objFolderID));
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);
            Assert.Equal("Dan Dan", objHarness.Contacts.Single().FullName);
        }

        [Fact]
        public void SenderWithoutDisplayNameOrCodePageKeepsItsAddress()
        {
            foreach (string strSource in new[] { BuildStore(p_strSenderName: ""), BuildStore(p_blCodePage: false) })
            {
                ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
                Assert.True(objHarness.Scan(ScanType.Smart));
                ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[1].m_objFolderID);
                Assert.Equal("alice@example.com", objHarness.Mails.Single().SenderEmailAddress);
            }
        }

        [Fact]
        public void ContactListCountsTheContactsItRaises()
        {
            string strSource = BuildStore();
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
            Assert.True(objHarness.Scan(ScanType.Smart));
            ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[2].m_objFolderID);
            Assert.Equal(1u, objHarness.Reader.GetContactList(new GetParams(), new[] { objHarness.Contacts.Single().Contact_ID }));
        }

        [Fact]
        public void ScanInEmlModeWritesTheMailAsEml()
        {
            string strSource = BuildStore();
            string strDest = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(strSource), "dest")).FullName;
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, strDest);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Smart, 1, Mode.ObjectAndEmlFile, objCheck, null)));
            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[1].m_objFolderID));

            MimeKit.MimeMessage objEml = MimeKit.MimeMessage.Load(objHarness.Mails.Single().m_strEMLFilePath);
            Assert.Equal("First", objEml.Subject);
            Assert.Equal("alice@example.com", objEml.From.Mailboxes.Single().Address);
            Assert.Equal("Hello Bob", objEml.TextBody.Trim());
            Assert.Equal("note.txt", objEml.Attachments.Single().ContentDisposition.FileName);
        }

        [Fact]
        public void StoreWithoutMailboxTableIsReadAsPublicFolders()
        {
            EdbBuilder objBuilder = new EdbBuilder(4096);
            objBuilder.Table("Folders", new Column(128, 10, "S3001"), new Column(129, 9, "Q6748"), new Column(130, 9, "Q6749"), new Column(131, 10, "S3613"));
            objBuilder.Row("Folders", Id(6), "IPM_SUBTREE", Id(6), Id(1), "");
            objBuilder.Row("Folders", Id(9), "NON_IPM_SUBTREE", Id(9), Id(1), "");
            objBuilder.Row("Folders", Id(0x40), "Announcements", Id(0x40), Id(6), "IPF.Note");
            string strSource = Path.Combine(ReaderHarness.NewTempDir(), "pub1.edb");
            File.WriteAllBytes(strSource, objBuilder.Build());

            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.True(objHarness.Mailboxes.Single().m_isPublicStore);
            Assert.Equal(new[] { "IPM_SUBTREE", "Announcements", "NON_IPM_SUBTREE" }, objHarness.Folders.Select(f => f.m_strFolderName).ToArray());
        }

        [Fact]
        public void Exchange2007ReaderReadsTheMail()
        {
            string strSource = BuildStore(8192);
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
            Assert.Equal("Edb2007", objHarness.Reader.GetType().Name);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal("Alice", objHarness.Mailboxes.Single().m_strMailboxName);
            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders.Single(f => f.m_strFolderName == "Inbox").m_objFolderID));
            Assert.Equal("Hello Bob", objHarness.MailWithSubject("First").Body);
        }

        [Fact]
        public void SerializedReaderIsRestoredByItsFactory()
        {
            string strSource = BuildStore();
            string strDir = Path.GetDirectoryName(strSource);
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, strDir);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[1].m_objFolderID));
            string strState = Path.Combine(strDir, "reader.bin");
            Assert.True(((IReader)objHarness.Reader).Serialize(strState));

            ReaderHarness objRestored = ReaderHarness.Open("Exchange EDB", new CreateParam(strSource, strDir, null, strState));
            Assert.Equal(1u, ((IReader)objRestored.Reader).GetAllMailBoxes());
            Assert.Equal("Alice", objRestored.Mailboxes.Single().m_strMailboxName);
            Mail objMail = ((IReader)objRestored.Reader).GetMail(objHarness.Mails.Single().m_objMailID);
            Assert.Equal("First", objMail.Subject);
            Assert.Equal("Hello Bob", objMail.Body);
        }

        [Fact]
        public void AdvanceScanFindsTheTablesByTheirPages()
        {
            string strSource = BuildStore();
            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, Path.GetDirectoryName(strSource));
            Assert.True(objHarness.Scan(ScanType.Advance));
            Assert.Equal("Alice", objHarness.Mailboxes.Single().m_strMailboxName);
            Assert.Equal(new[] { "Top of Information Store", "Inbox", "Contacts" }, objHarness.Folders.Select(f => f.m_strFolderName).ToArray());
            Assert.Equal("Hello Bob", objHarness.MailWithSubject("First").Body);
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);
        }

        [Fact]
        public void EmptyFileTakesTheReadersErrorPath()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "priv1.edb");
            File.WriteAllBytes(strSource, new byte[0]);

            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, strDir);
            Assert.Equal("Edb2003", objHarness.Reader.GetType().Name);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Mailboxes);
        }

        [Fact]
        public void TruncatedExchange2007FileTakesTheReadersErrorPath()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Mailbox Database.edb");
            File.WriteAllBytes(strSource, Header(8192));

            ReaderHarness objHarness = ReaderHarness.Open("Exchange EDB", strSource, strDir);
            Assert.Equal("Edb2007", objHarness.Reader.GetType().Name);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Folders);
        }

        [Fact]
        public void Exchange2010ReaderRefusesTheExaminersKey()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Mailbox Database.edb");
            File.WriteAllBytes(strSource, Header(32768));

            Assert.Throws<Exception>(() => ReaderHarness.Open("Exchange EDB", strSource, strDir));
        }
    }
}
