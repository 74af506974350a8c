using System;
using System.Data;
using System.IO;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using Xunit;

namespace Security.Tests.Storage
{
    /// <summary>The master and log databases (SQLite files under the names the examiner gives them).</summary>
    public class CaseStorageTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "db" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void CaseSourceFileEvidenceAndLogAreSavedReadBackAndUpdated()
        {
            string dir = NewFolder();
            string master = Path.Combine(dir, "MailXaminer.mdb"), log = Path.Combine(dir, "MailXaminerLogs.mdb");
            var storage = new StorageBusiness();
            int caseId = 0;

            int id = storage.Save(master, TableType.Case, new CaseTab { CaseName = "Case A", CaseCreationDate = DateTime.Now, LastModifiedDate = DateTime.Now }, ref caseId);
            Assert.True(id > 0);
            Assert.True(File.Exists(master));
            Assert.True(storage.Save(master, TableType.SourceFiles, new SourceFiles { CaseID = id, SrcFileName = "/tmp/a.pst", ReaderName = "PST" }, ref caseId) > 0);
            Assert.True(storage.Save(master, TableType.EvidenceList, new EvidenceList { CaseID = id, EvidenceArchivePath = "_Case A_EVL.dat" }, ref caseId) > 0);
            Assert.True(storage.Save(log, TableType.Log, new Log { CaseID = id, LogDescription = "Scanning completed", StartTime = DateTime.Now, CompleteDate = DateTime.Now }, ref caseId) > 0);
            Assert.True(File.Exists(log));

            Filter[] ofCase = { new Filter("CaseID", id) };
            DataRow row = storage.Get(master, TableType.Case, ofCase).Tables[0].Rows[0];
            Assert.Equal("Case A", row["CaseName"]);
            Assert.Equal(DateTime.Now.Date, DateTime.Parse((string)row["CaseCreationDate"]).Date);
            Assert.Equal("/tmp/a.pst", storage.Get(master, TableType.SourceFiles, ofCase).Tables[0].Rows[0]["SrcFileName"]);
            Assert.Equal("_Case A_EVL.dat", storage.Get(master, TableType.EvidenceList, ofCase).Tables[0].Rows[0]["EvidenceArchivePath"]);
            Assert.Equal("Scanning completed", storage.Get(log, TableType.Log, ofCase).Tables[0].Rows[0]["LogDescription"]);

            Assert.True(storage.Update(TableType.Case, new[] { "CaseName", "CaseStatus" }, new[] { "Case B", "Closed" }, "CaseID", id.ToString()));
            row = storage.Get(master, TableType.Case, ofCase).Tables[0].Rows[0];
            Assert.Equal("Case B", row["CaseName"]);
            Assert.Equal("Closed", row["CaseStatus"]);
        }

        [Fact]
        public void ASecondRunOpensTheExistingDatabase()
        {
            string master = Path.Combine(NewFolder(), "MailXaminer.mdb");
            int caseId = 0;
            int first = new StorageBusiness().Save(master, TableType.Case, new CaseTab { CaseName = "First" }, ref caseId);

            var second = new StorageBusiness();
            Assert.True(second.ConnectToMasterDb(master));
            Assert.Equal(first + 1, second.Save(master, TableType.Case, new CaseTab { CaseName = "Second" }, ref caseId));
            Assert.Equal(2, second.Get(master, TableType.Case, null).Tables[0].Rows.Count);
        }

        [Fact]
        public void AMissingCaseGivesNoRows()
        {
            string master = Path.Combine(NewFolder(), "MailXaminer.mdb");
            DataSet none = new StorageBusiness().Get(master, TableType.Case, new[] { new Filter("CaseID", 42) });
            Assert.Empty(none.Tables[0].Rows);
        }
    }
}
