using System;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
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
