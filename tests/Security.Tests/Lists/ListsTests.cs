using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.UserControls;
using SYSLocalLibrary;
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
            return UiPump.Until(p_objProbe, p_intSeconds);
        }

        internal static Form Show(Control p_objControl)
        {
            UiPump.Install();
            Form objForm = new Form { Width = 900, Height = 700 };
            p_objControl.Dock = DockStyle.Fill;
            objForm.Controls.Add(p_objControl);
            objForm.Show();
            Application.DoEvents();
            return objForm;
        }

        [Fact]
        public void MailsListShowsTheFolderPreviewsTheSelectedMailAndEvidenceListHoldsItOnceAdded()
        {
            Examiner.BusinessLogicTests.ScannedCase objCase = Examiner.BusinessLogicTests.NewScannedCase();
            BusinessLogic objBL = objCase.BL;
            ClassResourceManager objResources = new ClassResourceManager("MailExaminer.MailExaminer", typeof(BusinessLogic).Assembly);
            MessageClass.LocaleManager = objResources;
            MessageClass.m_strCurrentContext = "exNavigationPanel_Mails";
            MailsList objMailsList = new MailsList(objBL, SystemFonts.DefaultFont, objResources);
            using (Show(objMailsList))
            {
                // The grid's columns, then the clicked folder's mails from the cache (as OutlookView.5 and .8 do)
                objMailsList.AddDataTableColumnsToDataGridView(objBL.GetBlankMailsDataTable(null));
                objMailsList.BindDataTableToDataGridView(objCase.Mails);
                objMailsList.OnDataBindingComplete();
                DataGridView objGrid = objMailsList.dataGridView_MailItems;
                Assert.True(PumpUntil(() => objGrid.Rows.Count > 0 && objGrid.Rows.Count == objCase.Mails.Rows.Count));
                Assert.Equal(new[] { "First", "Second" }, objGrid.Rows.Cast<DataGridViewRow>()
                    .Select(r => Convert.ToString(r.Cells[MessageClass.constants.MailsDTCols.SUBJECT].Value)).Distinct().OrderBy(s => s));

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
