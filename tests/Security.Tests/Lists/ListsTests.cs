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
        public void OneClickTicksAMailAndItsBoxAlike()
        {
            Examiner.BusinessLogicTests.ScannedCase objCase = Examiner.BusinessLogicTests.NewScannedCase();
            ClassResourceManager objResources = new ClassResourceManager("MailExaminer.MailExaminer", typeof(BusinessLogic).Assembly);
            MessageClass.LocaleManager = objResources;
            MessageClass.m_strCurrentContext = "exNavigationPanel_Mails";
            MailsList objMailsList = new MailsList(objCase.BL, SystemFonts.DefaultFont, objResources);
            using (Show(objMailsList))
            {
                objMailsList.AddDataTableColumnsToDataGridView(objCase.BL.GetBlankMailsDataTable(null));
                objMailsList.BindDataTableToDataGridView(objCase.Mails);
                objMailsList.OnDataBindingComplete();
                DataGridView objGrid = objMailsList.dataGridView_MailItems;
                Assert.True(PumpUntil(() => objGrid.Rows.Count == objCase.Mails.Rows.Count && !MessageClass.MailPreviewInProgress));
                DataGridViewCell objCell = objGrid[MessageClass.constants.MailsDTCols.SELECT_ALL, 0];
                ClickTickBox(objGrid, objCell);
                Assert.True(PumpUntil(() => !MessageClass.MailPreviewInProgress && Convert.ToBoolean(objCell.Value)));
                // the box shows what the program holds
                Assert.Equal(true, objCell.EditedFormattedValue);
            }
        }

        /// <summary>A click in the row's tick box, as the mouse gives it to the grid.</summary>
        static void ClickTickBox(DataGridView p_objGrid, DataGridViewCell p_objCell)
        {
            Rectangle rctCell = p_objGrid.GetCellDisplayRectangle(p_objCell.ColumnIndex, p_objCell.RowIndex, false);
            MouseEventArgs objClick = new MouseEventArgs(MouseButtons.Left, 1, rctCell.X + rctCell.Width / 2, rctCell.Y + rctCell.Height / 2, 0);
            foreach (string strHandler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
            {
                typeof(Control).GetMethod(strHandler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(p_objGrid, new object[] { objClick });
            }
        }

        [Fact]
        public void EvidenceListPaintsItsAttachmentWithTheIconAndTicksItInOneClick()
        {
            Examiner.BusinessLogicTests.ScannedCase objCase = Examiner.BusinessLogicTests.NewScannedCase();
            Examiner.BusinessLogicTests.AddEvidence(objCase);
            ClassResourceManager objResources = new ClassResourceManager("MailExaminer.MailExaminer", typeof(BusinessLogic).Assembly);
            MessageClass.LocaleManager = objResources;
            MessageClass.m_strCurrentContext = "exNavigationPanel_EvidenceList";
            // the attachment's icon, as the Attachments panel's rows carry it onto the evidence list (FillAttachmentDTWithCategoryIcon)
            DataTable dtEvidence = objCase.BL.GetEvidenceListDataTable();
            System.IO.MemoryStream objIcon = new System.IO.MemoryStream();
            new Bitmap(16, 16).Save(objIcon, System.Drawing.Imaging.ImageFormat.Png);
            dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='attachment'").Single()[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON] = objIcon.ToArray();
            EvidenceList objEvidenceList = new EvidenceList(objCase.BL, SystemFonts.DefaultFont, objResources);
            using (Show(objEvidenceList))
            {
                objEvidenceList.LoadTabsWithEvidenceList(dtEvidence, MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath,
                    0, true, EvidenceList.evidenceTab.Attachment);
                DataGridView objGrid = objEvidenceList.m_objAttachmentList.dataGridView_AttachmentsItems;
                Assert.Equal("note.txt", Convert.ToString(objGrid.Rows[0].Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME].Value));
                Assert.NotNull(objGrid.Rows[0].Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON].Value);
                objGrid.DrawToBitmap(new Bitmap(objGrid.Width, objGrid.Height), new Rectangle(Point.Empty, objGrid.Size));
                // one click ticks the attachment and its box alike
                DataGridViewCell objCell = objGrid[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, 0];
                ClickTickBox(objGrid, objCell);
                Assert.True(PumpUntil(() => Convert.ToBoolean(objCell.Value)));
                Assert.Equal(true, objCell.EditedFormattedValue);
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
