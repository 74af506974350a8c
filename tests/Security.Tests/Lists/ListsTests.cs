using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.UserControls;
using SYSLocalLibrary;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Lists
{
    /// <summary>
    /// The examiner's lists on a scanned mbox, the way OutlookView builds and feeds them.
    /// </summary>
    [Collection("Examiner")]
    public class ListsTests
    {
        internal static IEnumerable<Control> AllControls(Control p_objControl)
        {
            yield return p_objControl;
            foreach (Control objChild in p_objControl.Controls)
            {
                foreach (Control objControl in AllControls(objChild))
                {
                    yield return objControl;
                }
            }
        }

        /// <summary>Pumps the window messages until the probe holds (or the time is up).</summary>
        internal static bool PumpUntil(Func<bool> p_objProbe, int p_intSeconds = 30)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(p_intSeconds);
            while (!p_objProbe() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return p_objProbe();
        }

        internal static Form Show(Control p_objControl)
        {
            Form objForm = new Form { Width = 900, Height = 700 };
            p_objControl.Dock = DockStyle.Fill;
            objForm.Controls.Add(p_objControl);
            objForm.Show();
            Application.DoEvents();
            return objForm;
        }

        /// <summary>A new case with Inbox.mbox (mails First and Second) scanned by the examiner's BusinessLogic.</summary>
        internal static BusinessLogic ScanMbox(out BusinessLogic.NodeDetails p_objFolderNode)
        {
            string strDir = Path.Combine(Path.GetTempPath(), "ls" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            MessageClass.str_AppDestinationPath = strDir;
            MessageClass.str_AppDestinationPathWithoutCase = strDir;
            MessageClass.str_DataBasePath = strDir + "\\" + MessageClass.str_DataBaseName;
            MessageClass.i_CurrentCaseID = 0;
            BusinessLogic objBL = new BusinessLogic();
            Assert.True(objBL.ConnectToMasterDB(MessageClass.str_DataBasePath));
            DataTable dtCase = CaseTabInfo.getTableWithCaseCols();
            dtCase.Rows.Add(0, "Lists " + Path.GetFileName(strDir), DateTime.Now, DateTime.Now, "Open");
            Assert.True(objBL.addCaseDetails(dtCase));

            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            MessageClass.str_SelectedFilePath = strSource;
            MessageClass.str_SelectedFileType = "MBOX";
            string strCategory, strClassName;
            bool blStatus;
            string strDll = objBL.GetDllNameAndCategoryAndClassNameForReaderFromXmlFile(out strCategory, out strClassName, out blStatus);
            CreateParam objCreateParam = new CreateParam();
            objCreateParam.m_strSourcePath = strSource;
            objCreateParam.m_strDestinationPath = strDir;
            Assert.NotNull(objBL.CreateInstance(strSource, MessageClass.str_DynamicDllsPath + "\\" + strDll, MessageClass.str_ReaderXmlFilePath,
                strClassName, new object[] { objCreateParam, "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" }));
            List<Folder> lstFolders = new List<Folder>();
            objBL.FolderFound += o => { lock (lstFolders) lstFolders.Add((Folder)o); };
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            Assert.True(objBL.Scan("MBOX", strSource, new ScanParams(ScanType.Smart, 1, Mode.Tree, objCheck, null)));

            p_objFolderNode = new BusinessLogic.NodeDetails();
            p_objFolderNode.Tag = lstFolders.Single();
            p_objFolderNode.FilePath = strSource;
            return objBL;
        }

        [Fact]
        public void MailsListShowsTheFolderPreviewsTheSelectedMailAndEvidenceListHoldsItOnceAdded()
        {
            BusinessLogic.NodeDetails objFolderNode;
            BusinessLogic objBL = ScanMbox(out objFolderNode);
            ClassResourceManager objResources = new ClassResourceManager("MailExaminer.MailExaminer", typeof(BusinessLogic).Assembly);
            MessageClass.m_strCurrentContext = "exNavigationPanel_Mails";
            MailsList objMailsList = new MailsList(objBL, SystemFonts.DefaultFont, objResources);
            using (Show(objMailsList))
            {
                // A folder click, as OutlookView.8 does: the folder's mails come bound into the grid
                objBL.GetAllMailsOfSelectedFolder(objFolderNode, null);
                DataGridView objGrid = objMailsList.dataGridView_MailItems;
                Assert.True(PumpUntil(() => objGrid.Rows.Count == 2));
                Assert.Equal(new[] { "First", "Second" }, objGrid.Rows.Cast<DataGridViewRow>()
                    .Select(r => Convert.ToString(r.Cells[MessageClass.constants.MailsDTCols.SUBJECT].Value)).OrderBy(s => s));

                objGrid.Rows[0].Selected = true;
                objMailsList.CallDataGridViewCellClickFor1stRow();
                string strSubject = Convert.ToString(objGrid.Rows[0].Cells[MessageClass.constants.MailsDTCols.SUBJECT].Value);
                Assert.True(PumpUntil(() => !MessageClass.MailPreviewInProgress
                    && AllControls(objMailsList).Any(c => c.Name == "txtMessageHeader" && c.Text.Contains(strSubject))));

                Assert.Equal(0, objBL.AddDataToEvidenceList(objMailsList.GetCurrentlySelectedRow(), MessageClass.EvidenceType.Mails));
                MessageClass.m_strCurrentContext = "exNavigationPanel_EvidenceList";
                EvidenceList objEvidenceList = new EvidenceList(objBL, SystemFonts.DefaultFont, objResources);
                using (Show(objEvidenceList))
                {
                    objEvidenceList.LoadTabsWithEvidenceList(objBL.GetEvidenceListDataTable(), MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath,
                        0, true, EvidenceList.evidenceTab.Mails);
                    DataGridView objEvidenceGrid = objEvidenceList.m_objMailsList.dataGridView_MailItems;
                    Assert.Equal(new[] { strSubject }, objEvidenceGrid.Rows.Cast<DataGridViewRow>()
                        .Select(r => Convert.ToString(r.Cells[MessageClass.constants.MailsDTCols.SUBJECT].Value)));
                }
            }
        }

        [Fact]
        public void ContactListListsTheContactsTheScanHandsOn()
        {
            BusinessLogic objBL = new BusinessLogic();
            ContactList objContactList = new ContactList(objBL);
            using (Show(objContactList))
            {
                foreach (string strName in new[] { "Dan Doe", "Eve Roe" })
                {
                    ContactItem objContact = new ContactItem();
                    objContact.FullName = strName;
                    objContact.Email1Address = strName.Split(' ')[0].ToLower() + "@example.com";
                    objContact.Contact_ID = new ContactID("R1", "Book", "Contacts", strName);
                    BLDequeParam objParam = new BLDequeParam();
                    objParam.objItem = objContact;
                    objBL.DequeueContact(objParam);
                }
                DataGridView objGrid = (DataGridView)AllControls(objContactList).Single(c => c.Name == "dgvContacts");
                Assert.True(PumpUntil(() => objGrid.Rows.Count == 2));
                Assert.Equal(new[] { "dan@example.com", "eve@example.com" },
                    objGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["Email"].Value)));
            }
        }
    }
}
