using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.Contacts;
using GalneVan.Widgets.SysMessagingPreviewList;
using GalneVan.Widgets.SysMessagingPreviewList.TabControls;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Widgets
{
    public class PreviewWidgetsTests
    {
        private static IEnumerable<Control> AllControls(Control p_objControl)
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

        private static IEnumerable<Control> PageControls(TabControl p_objTabs)
        {
            return p_objTabs.TabPages.Cast<TabPage>().SelectMany(AllControls);
        }

        private static Form Show(Control p_objControl)
        {
            Form objForm = new Form();
            p_objControl.Dock = DockStyle.Fill;
            objForm.Controls.Add(p_objControl);
            objForm.Show();
            Application.DoEvents();
            return objForm;
        }

        private static Attachment NewAttachment()
        {
            return new Attachment { FileName = "minutes.txt", AsArray = new byte[] { 65, 66, 67 }, FileSize = 3 };
        }

        [Fact]
        public void MailPreviewShowsHeaderBodyAndAttachmentName()
        {
            SysPreviewTabControl.PreviewFolderPath = Path.GetTempPath();
            Mail objMail = new Mail { SenderName = "Ann Smith", SenderEmailAddress = "ann@example.org", To = "bob@example.org", Subject = "Quarterly figures", Body = "The figures are attached." };
            objMail.Attachments.Add(NewAttachment());
            SysMailPreviewTabControl objPreview = new SysMailPreviewTabControl();
            using (Show(objPreview))
            {
                objPreview.SetObjectToView(objMail);

                List<Control> arrControls = PageControls(objPreview).ToList();
                string strHeader = arrControls.Single(c => c.Name == "txtMessageHeader").Text;
                Assert.Contains("ann@example.org", strHeader);
                Assert.Contains("Quarterly figures", strHeader);
                Assert.Equal("The figures are attached.", arrControls.Single(c => c.Name == "txtMessage").Text);
                ListView objAttachments = (ListView)arrControls.Single(c => c.Name == "lvAttachments");
                Assert.Equal(new[] { "minutes.txt" }, objAttachments.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void AttachmentPreviewWithoutOfficeViewerShowsNoPreviewImageAndHexDump()
        {
            SysPreviewTabControl.PreviewFolderPath = Path.GetTempPath();
            SysAttachmentPreviewTabControl objPreview = new SysAttachmentPreviewTabControl();
            using (Show(objPreview))
            {
                objPreview.SetObjectToView(NewAttachment());

                List<Control> arrControls = PageControls(objPreview).ToList();
                Assert.True(arrControls.Single(c => c.Name == "picNoPreview").Visible);
                Assert.StartsWith("00000000  41 42 43", arrControls.Single(c => c.Name == "txtHex").Text);
            }
        }

        [Fact]
        public void ContactListShowsTwoContactsAndHandsOnTheCheckedOne()
        {
            ContactListView objList = new ContactListView();
            using (Show(objList))
            {
                ContactID objFirstID = new ContactID("reader", "box", "contacts", "1");
                ContactID objSecondID = new ContactID("reader", "box", "contacts", "2");
                objList.AddContact(new ContactItem { FullName = "Ann Smith", Email1Address = "ann@example.org", Contact_ID = objFirstID });
                objList.AddContact(new ContactItem { FullName = "Bob Jones", Email1Address = "bob@example.org", Contact_ID = objSecondID });
                Application.DoEvents();

                DataGridView objGrid = AllControls(objList).OfType<DataGridView>().Single();
                Assert.Equal(new[] { "Ann Smith", "Bob Jones" }, objGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["FullName"].Value));

                objList.ContactDataTable.Rows[1]["CheckBox"] = true;
                ArrayList arrSelected = objList.GetSelectedContactArrayList(false);
                Assert.Same(objSecondID, Assert.Single(arrSelected));
            }
        }

        /// <summary>
        /// A list built from a column table that starts with the "Select All" column puts the
        /// select-all check box on that column's header when it loads.
        /// </summary>
        [Theory]
        [InlineData(typeof(ContactsViewUserControl))]
        [InlineData(typeof(TasksViewUserControl))]
        [InlineData(typeof(JournalsViewUserControl))]
        public void ListWithSelectAllColumnShowsTheHeaderCheckBox(Type p_objListType)
        {
            DataTable objColumns = new DataTable();
            objColumns.Columns.Add("Select All", typeof(bool));
            objColumns.Columns.Add("Image", typeof(byte[]));
            objColumns.Columns.Add("Subject", typeof(string));
            Control objList = (Control)Activator.CreateInstance(p_objListType, objColumns);
            using (Show(objList))
            {
                DataGridView objGrid = AllControls(objList).OfType<DataGridView>().Single();
                Assert.Single(objGrid.Controls.OfType<CheckBox>());
            }
        }
    }
}
