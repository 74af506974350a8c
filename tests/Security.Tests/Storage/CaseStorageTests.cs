using System;
using System.Data;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using Xunit;
using Manager = global::MailExaminerManager.MailExaminerManager;

namespace Security.Tests.Storage
{
    /// <summary>
    /// The master and log databases (SQLite files under the names and the "\"-joined paths the
    /// examiner gives them), through MailExaminerManager the way BusinessLogic calls it.
    /// </summary>
    public class CaseStorageTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "db" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static DataTable Row(DataTable table, params object[] columnsAndValues)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < columnsAndValues.Length; i += 2)
                row[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
            table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void CaseSourceFileEvidenceAndLogAreSavedReadBackAndUpdated()
        {
            string dir = NewFolder();
            string master = dir + "\\MailXaminer.mdb", log = dir + "\\MailXaminerLogs.mdb";
            var manager = new Manager();
            int currentCaseID = 0;

            int caseID = manager.Save(master, TableType.Case, Row(CaseTabInfo.getTableWithCaseCols(),
                "CaseName", "Case A", "CaseCreationDate", DateTime.Now, "LastModifiedDate", DateTime.Now), ref currentCaseID);
            Assert.True(caseID > 0);
            Assert.Equal(caseID, currentCaseID);
            Assert.True(File.Exists(Path.Combine(dir, "MailXaminer.mdb")));
            Assert.True(manager.Save(master, TableType.SourceFiles, Row(SourceFilesInfo.getTableWithSourceFilesCols(),
                "CaseID", caseID, "SrcFileName", "/tmp/a.pst", "ReaderName", "PST", "SrcIsInUse", "0"), ref currentCaseID) > 0);
            Assert.True(manager.Save(master, TableType.EvidenceList, Row(EvidenceListInfo.getTableWithEvidenceListCols(),
                "CaseID", caseID, "EvidenceArchivePath", "_1_EVL.dat", "EvidenceListDeleted", "false"), ref currentCaseID) > 0);
            int logCase = caseID;
            Assert.True(manager.Save(log, TableType.Log, Row(LogInfo.getTableWithLogCols(),
                "CaseID", caseID, "LogDescription", "Scanning completed", "StartTime", DateTime.Now.ToString(), "CompleteDate", DateTime.Now.ToString()), ref logCase) > 0);
            Assert.True(File.Exists(Path.Combine(dir, "MailXaminerLogs.mdb")));

            Filter[] ofCase = { new Filter("CaseID", Operator.EQUALTO, caseID) };
            DataRow row = manager.Get(master, TableType.Case, ofCase).Tables[0].Rows[0];
            Assert.Equal("Case A", row["CaseName"]);
            Assert.Equal(DateTime.Now.Date, ((DateTime)row["CaseCreationDate"]).Date);
            DataRow source = manager.getAllSourceFilesForCurrentCase(master, caseID).Tables[0].Rows[0];
            Assert.Equal("/tmp/a.pst", source["SrcFileName"]);
            Assert.Equal(false, source["SrcIsInUse"]);
            Assert.Equal("_1_EVL.dat", manager.Get(master, TableType.EvidenceList, ofCase).Tables[0].Rows[0]["EvidenceArchivePath"]);
            Assert.Equal("Scanning completed", manager.Get(log, TableType.Log, ofCase).Tables[0].Rows[0]["LogDescription"]);

            Assert.True(manager.Update(TableType.Case, new[] { "CaseName", "CaseStatus", null }, new[] { "Case B", "Closed", null }, "CaseID", caseID.ToString()));
            row = manager.Get(master, TableType.Case, ofCase).Tables[0].Rows[0];
            Assert.Equal("Case B", row["CaseName"]);
            Assert.Equal("Closed", row["CaseStatus"]);
        }

        [Fact]
        public void ASecondRunOpensTheExistingDatabase()
        {
            string master = NewFolder() + "\\MailXaminer.mdb";
            int currentCaseID = 0;
            int first = new Manager().Save(master, TableType.Case, Row(CaseTabInfo.getTableWithCaseCols(), "CaseName", "First"), ref currentCaseID);

            var second = new Manager();
            Assert.True(second.ConnectToMasterDatabase(master));
            Assert.Equal(first + 1, second.Save(master, TableType.Case, Row(CaseTabInfo.getTableWithCaseCols(), "CaseName", "Second"), ref currentCaseID));
            Assert.Equal(2, second.Get(master, TableType.Case, null).Tables[0].Rows.Count);
        }

        [Fact]
        public void AUIBusinessStoreWithEveryFieldSetIsSaved()
        {
            string master = NewFolder() + "\\MailXaminer.mdb";
            int currentCaseID = 0;
            var manager = new Manager();
            int caseID = manager.Save(master, TableType.Case, Row(CaseTabInfo.getTableWithCaseCols(), "CaseName", "Case A"), ref currentCaseID);

            Assert.Equal(7, manager.Save(master, TableType.UIBusinessStore, Row(UIBusinessStoreInfo.getTableWithUIBusinessStoreCols(),
                "CaseID", caseID, "UIBusinessStoreID", "7", "UIBusinessStoreArchivePath", "_1_UI.dat", "UIBusinessStoreArchiveDeleted", "false"), ref currentCaseID));
            Assert.Equal("_1_UI.dat", manager.Get(master, TableType.UIBusinessStore, new[] { new Filter("CaseID", Operator.EQUALTO, caseID) }).Tables[0].Rows[0]["UIBusinessStoreArchivePath"]);
        }

        [Fact]
        public void AMissingCaseGivesNoRows()
        {
            string master = NewFolder() + "\\MailXaminer.mdb";
            DataSet none = new Manager().Get(master, TableType.Case, new[] { new Filter("CaseID", Operator.EQUALTO, 42) });
            Assert.Empty(none.Tables[0].Rows);
        }
    }
}
