using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabControls;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.Contacts
{
    /// <summary>
    /// The view the contact panel shows: the list alone, or the list with the contact preview.
    /// </summary>
    public enum CurrentContactControl
    {
        ShowListView,
        ShowDetailView
    }

    /// <summary>
    /// The contacts of all scanned folders: a ContactListView filtered to the selected folder,
    /// buttons to switch between list and detail view, and the full details of a contact after a
    /// double click.
    /// </summary>
    public class SysContactControl : UserControl
    {
        #region Declarations

        private const string CLASS_NAME = "SysContactControl";

        public delegate object FetchContactListObject(object p_objContactID);
        public delegate object FetchContactBusinessObject(object p_objContactID);
        public delegate void OnSwitchingView(object p_objView);
        public delegate void OnMouseRightCLick();

        /// <summary>
        /// A contact was selected in the list; the host shows it in the preview.
        /// </summary>
        public event FetchContactListObject OnFetchingListContact;
        /// <summary>
        /// A contact was double-clicked; the host fetches it and calls ShowDetailContact.
        /// </summary>
        public event FetchContactBusinessObject OnFetchingBusinessContact;
        public event OnSwitchingView OnSwitchView;
        public event OnMouseRightCLick e_OnMouseRightCLick;

        private readonly ContactListView m_objListView = new ContactListView { Dock = DockStyle.Fill };
        private readonly ToolStrip m_tsViews = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly RichTextBox m_txtDetail = new RichTextBox { Name = "txtDetail", Dock = DockStyle.Right, Width = 260, ReadOnly = true, BackColor = Color.White, Visible = false };

        #endregion Declarations

        #region Constructor

        public SysContactControl()
        {
            m_tsViews.Items.Add("List view", null, delegate { SwitchView(CurrentContactControl.ShowListView); });
            m_tsViews.Items.Add("Detail view", null, delegate { SwitchView(CurrentContactControl.ShowDetailView); });
            m_objListView.OnFetchingContact += new ContactListView.FetchContactObject(m_objListView_OnFetchingContact);
            m_objListView.e_OnMouseRightCLick += delegate
            {
                if (e_OnMouseRightCLick != null)
                {
                    e_OnMouseRightCLick();
                }
            };
            m_objListView.m_dgvContacts.DoubleClick += new EventHandler(m_objListView_DoubleClick);
            Controls.Add(m_objListView);
            Controls.Add(m_txtDetail);
            Controls.Add(m_tsViews);
        }

        #endregion Constructor

        #region Public Methods

        public void SetContextMenuObject(ContextMenuStrip p_objContextMenu)
        {
            m_objListView.Context_RightClick_Menu = p_objContextMenu;
        }

        public void AddContact(ContactItem p_objContact, FolderID p_objFolderID)
        {
            m_objListView.AddContact(p_objContact, p_objFolderID);
        }

        /// <summary>
        /// The texts are fixed, so a language change leaves them as they are.
        /// </summary>
        public void ChangeLanguage(string p_strLanguage)
        {
        }

        public ArrayList GetSelectedContactInArrayList(bool p_isCurrentFolder)
        {
            return m_objListView.GetSelectedContactArrayList(p_isCurrentFolder);
        }

        public DataTable GetSelectedContactInDataTable(bool p_isCurrentFolder)
        {
            return m_objListView.GetSelectedContactDT(p_isCurrentFolder);
        }

        public DataRow GetSelectedRow()
        {
            return m_objListView.Get_Current_Selected_Row();
        }

        public void SetContactOfSelectedFolder(string p_strUniqueFolderID)
        {
            m_objListView.SetContactOfSelectedFolder(p_strUniqueFolderID);
        }

        public bool IsFolderIDExistsInDT(string p_strUniqueFolderID)
        {
            return m_objListView.ContactDataTable.Select("FolderID = '" + p_strUniqueFolderID.Replace("'", "''") + "'").Length > 0;
        }

        public void SerializeDT(ref FileStream p_objFileStream, ref BinaryFormatter p_objBinaryFormatter)
        {
            m_objListView.SerializeDT(ref p_objFileStream, ref p_objBinaryFormatter);
        }

        public void DeSerializeDT(ref FileStream p_objFileStream, ref BinaryFormatter p_objBinaryFormatter)
        {
            m_objListView.DeSerializeDT(ref p_objFileStream, ref p_objBinaryFormatter);
        }

        /// <summary>
        /// Shows all details of the contact beside the list.
        /// </summary>
        public void ShowDetailContact(ContactItem p_objContact)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<ContactItem>(ShowDetailContact), p_objContact);
                return;
            }
            m_txtDetail.Text = p_objContact == null ? string.Empty : SysPreviewTabControl.GetItemDetails(p_objContact);
            m_txtDetail.Visible = p_objContact != null;
        }

        #endregion Public Methods

        #region Private Methods

        private void SwitchView(CurrentContactControl p_objView)
        {
            if (OnSwitchView != null)
            {
                OnSwitchView(p_objView);
            }
        }

        private object m_objListView_OnFetchingContact(object p_objContactID)
        {
            return OnFetchingListContact == null ? null : OnFetchingListContact(p_objContactID);
        }

        private void m_objListView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                DataRow drContact = m_objListView.Get_Current_Selected_Row();
                if (drContact != null && OnFetchingBusinessContact != null)
                {
                    OnFetchingBusinessContact(drContact["ContactID"]);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_objListView_DoubleClick", ex);
            }
        }

        #endregion Private Methods
    }
}
