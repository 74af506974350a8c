using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabControls;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.Journals
{
    /// <summary>
    /// The journal entries found: the list of a JournalsViewUserControl above, and the details of
    /// the clicked entry, fetched from the host through OnFetchingJournal, below.
    /// </summary>
    public class SysJournalControl : UserControl
    {
        #region Declarations

        private const string CLASS_NAME = "SysJournalControl";

        public delegate object FetchJournalObject(object p_objJournalID);
        public delegate byte[] GetAttachmentData(object p_objAttachmentID);

        public event FetchJournalObject OnFetchingJournal;
        /// <summary>
        /// Asks the host for the data of an attachment of the journal entry.
        /// </summary>
        public event GetAttachmentData EventGetSelectedAttachmentData;

        private readonly DataTable m_dtJournals = new DataTable("Journals");
        private readonly JournalsViewUserControl m_objListView;
        private readonly RichTextBox m_txtDetail = new RichTextBox { Name = "txtDetail", Dock = DockStyle.Bottom, Height = 180, ReadOnly = true, BackColor = Color.White };

        #endregion Declarations

        #region Constructor

        public SysJournalControl()
        {
            m_dtJournals.Columns.Add("Select All", typeof(bool));
            m_dtJournals.Columns.Add("Image", typeof(Image));
            m_dtJournals.Columns.Add("Subject", typeof(string));
            m_dtJournals.Columns.Add("Start", typeof(DateTime));
            m_dtJournals.Columns.Add("End", typeof(DateTime));
            m_dtJournals.Columns.Add("Tag", typeof(object)).ExtendedProperties["Hidden"] = true;
            m_objListView = new JournalsViewUserControl(m_dtJournals) { Dock = DockStyle.Fill };
            m_objListView.AssignDataTable(m_dtJournals);
            m_objListView.eGetJournalObject += new JournalsViewUserControl.GetJournalObject(m_objListView_eGetJournalObject);
            Controls.Add(m_objListView);
            Controls.Add(m_txtDetail);
        }

        #endregion Constructor

        #region Public Methods

        public void AddJournal(JournalItem p_objJournal)
        {
            m_dtJournals.Rows.Add(false, null, p_objJournal.Subject, p_objJournal.Start, p_objJournal.End, p_objJournal.Journal_ID);
            m_objListView.UpdateJournalsViewUserCtrl();
        }

        /// <summary>
        /// The texts are fixed, so a language change leaves them as they are.
        /// </summary>
        public void ChangeLanguage(string p_strLanguage)
        {
        }

        #endregion Public Methods

        #region Private Methods

        private void m_objListView_eGetJournalObject(object p_objJournalID)
        {
            try
            {
                object objJournal = OnFetchingJournal == null ? null : OnFetchingJournal(p_objJournalID);
                m_txtDetail.Text = objJournal == null ? string.Empty : SysPreviewTabControl.GetItemDetails(objJournal);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_objListView_eGetJournalObject", ex);
            }
        }

        #endregion Private Methods
    }
}
