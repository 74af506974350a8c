using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.Contacts
{
    /// <summary>
    /// Grid of contacts over ContactDataTable: a check box per row with a "check all" box in its
    /// header, name and e-mail; the selected row's ContactID is handed to OnFetchingContact.
    /// </summary>
    public class ContactListView : UserControl
    {
        #region Declarations

        private const string CLASS_NAME = "ContactListView";

        public delegate object FetchContactObject(object p_objContactID);
        public delegate void OnMouseRightCLick();

        public event FetchContactObject OnFetchingContact;
        public event OnMouseRightCLick e_OnMouseRightCLick;

        /// <summary>
        /// Menu shown on a right click, after e_OnMouseRightCLick has let the host build it.
        /// </summary>
        public ContextMenuStrip Context_RightClick_Menu { get; set; }

        internal readonly DataGridView m_dgvContacts = new DataGridView();
        private readonly CheckBox m_ckBoxTop = new CheckBox { Size = new Size(14, 14), BackColor = Color.Transparent };
        private DataTable m_dtContacts;
        private DataView m_dvContacts;
        private bool m_blSettingTopCkBox;

        #endregion Declarations

        #region Constructor

        public ContactListView()
        {
            m_dgvContacts.Name = "dgvContacts";
            m_dgvContacts.Dock = DockStyle.Fill;
            m_dgvContacts.AutoGenerateColumns = false;
            m_dgvContacts.AllowUserToAddRows = false;
            m_dgvContacts.AllowUserToDeleteRows = false;
            m_dgvContacts.RowHeadersVisible = false;
            m_dgvContacts.MultiSelect = false;
            m_dgvContacts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_dgvContacts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_dgvContacts.BackgroundColor = Color.White;
            m_dgvContacts.GridColor = Color.FromArgb(190, 218, 255);
            AddExtraColumn("CheckBox", string.Empty, true, ColumnType.Checkbox);
            AddExtraColumn("FullName", "Name", true, ColumnType.Default);
            AddExtraColumn("Email", "E-mail", true, ColumnType.Default);
            m_dgvContacts.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            m_dgvContacts.Columns[0].Width = 24;
            m_dgvContacts.CurrentCellDirtyStateChanged += new EventHandler(m_dgvContacts_CurrentCellDirtyStateChanged);
            m_dgvContacts.SelectionChanged += new EventHandler(m_dgvContacts_SelectionChanged);
            m_dgvContacts.MouseUp += new MouseEventHandler(m_dgvContacts_MouseUp);
            m_ckBoxTop.Location = new Point(5, 4);
            m_ckBoxTop.CheckedChanged += new EventHandler(m_ckBoxTop_CheckedChanged);
            m_dgvContacts.Controls.Add(m_ckBoxTop);
            Controls.Add(m_dgvContacts);
            ContactDataTable = CreateContactDataTable();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// The contacts shown; columns CheckBox, FullName, Email, ContactID, UniqueContactID, FolderID.
        /// </summary>
        public DataTable ContactDataTable
        {
            get { return m_dtContacts; }
            set
            {
                m_dtContacts = value;
                m_dvContacts = value == null ? null : new DataView(value);
                m_dgvContacts.DataSource = m_dvContacts;
            }
        }

        internal static DataTable CreateContactDataTable()
        {
            DataTable dtContacts = new DataTable("Contacts");
            dtContacts.Columns.Add("CheckBox", typeof(bool));
            dtContacts.Columns.Add("FullName", typeof(string));
            dtContacts.Columns.Add("Email", typeof(string));
            dtContacts.Columns.Add("ContactID", typeof(object));
            dtContacts.Columns.Add("UniqueContactID", typeof(string));
            dtContacts.Columns.Add("FolderID", typeof(string));
            return dtContacts;
        }

        public void AddContact(ContactItem p_objContact)
        {
            AddContact(p_objContact, null);
        }

        /// <summary>
        /// Adds a row for the contact; with no folder given, the contact's own folder is used.
        /// </summary>
        public void AddContact(ContactItem p_objContact, FolderID p_objFolderID)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<ContactItem, FolderID>(AddContact), p_objContact, p_objFolderID);
                    return;
                }
                DataRow drContact = m_dtContacts.NewRow();
                drContact["CheckBox"] = false;
                drContact["FullName"] = p_objContact.FullName;
                drContact["Email"] = p_objContact.Email1Address;
                drContact["ContactID"] = p_objContact.Contact_ID;
                drContact["UniqueContactID"] = p_objContact.Contact_ID.GetUniqueID();
                drContact["FolderID"] = (p_objFolderID ?? p_objContact.Contact_ID.m_objFolderID).GetUniqueFolderID();
                m_dtContacts.Rows.Add(drContact);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "AddContact", ex);
            }
        }

        /// <summary>
        /// Adds a grid column showing the ContactDataTable column of that name.
        /// </summary>
        public void AddExtraColumn(string p_strColumnName, string p_strHeaderText, bool p_blVisible, ColumnType p_objColumnType)
        {
            DataGridViewColumn objColumn = p_objColumnType == ColumnType.Checkbox ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
            objColumn.Name = p_strColumnName;
            objColumn.DataPropertyName = p_strColumnName;
            objColumn.HeaderText = p_strHeaderText;
            objColumn.Visible = p_blVisible;
            objColumn.ReadOnly = p_objColumnType != ColumnType.Checkbox;
            m_dgvContacts.Columns.Add(objColumn);
        }

        public void UpdateGrid()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGrid));
                return;
            }
            m_dgvContacts.Refresh();
        }

        public void Remove_All_Rows_FromDT()
        {
            m_dtContacts.Rows.Clear();
        }

        /// <summary>
        /// Shows only the contacts of that folder (unique folder ID); "" shows none.
        /// </summary>
        public void SetContactOfSelectedFolder(string p_strUniqueFolderID)
        {
            m_dvContacts.RowFilter = "FolderID = '" + p_strUniqueFolderID.Replace("'", "''") + "'";
        }

        public DataRow Get_Current_Selected_Row()
        {
            DataGridViewRow objRow = m_dgvContacts.CurrentRow;
            return objRow == null ? null : ((DataRowView)objRow.DataBoundItem).Row;
        }

        /// <summary>
        /// The checked rows, of the folder shown (true) or of all folders (false).
        /// </summary>
        public DataTable GetSelectedContactDT(bool p_isCurrentFolder)
        {
            DataTable dtSelected = m_dtContacts.Clone();
            IEnumerable objRows = p_isCurrentFolder ? (IEnumerable)m_dvContacts : m_dtContacts.Rows;
            foreach (object objRow in objRows)
            {
                DataRow drContact = objRow is DataRowView ? ((DataRowView)objRow).Row : (DataRow)objRow;
                if (drContact["CheckBox"] is bool && (bool)drContact["CheckBox"])
                {
                    dtSelected.ImportRow(drContact);
                }
            }
            return dtSelected;
        }

        /// <summary>
        /// The ContactIDs of the checked rows, of the folder shown (true) or of all folders (false).
        /// </summary>
        public ArrayList GetSelectedContactArrayList(bool p_isCurrentFolder)
        {
            ArrayList arrContactIDs = new ArrayList();
            foreach (DataRow drContact in GetSelectedContactDT(p_isCurrentFolder).Rows)
            {
                arrContactIDs.Add(drContact["ContactID"]);
            }
            return arrContactIDs;
        }

        /// <summary>
        /// Hands the selected row's contact to OnFetchingContact again.
        /// </summary>
        public void RaiseSelectedContact()
        {
            m_dgvContacts_SelectionChanged(m_dgvContacts, EventArgs.Empty);
        }

        /// <summary>
        /// Checks the header box when every row is checked, and clears it otherwise.
        /// </summary>
        public void CheckUncheckOnlyTopCkBox()
        {
            bool blAllChecked = m_dtContacts.Rows.Count > 0 && m_dtContacts.Select("CheckBox = true").Length == m_dtContacts.Rows.Count;
            m_blSettingTopCkBox = true;
            m_ckBoxTop.Checked = blAllChecked;
            m_blSettingTopCkBox = false;
        }

        /// <summary>
        /// The column texts are fixed, so a language change leaves them as they are.
        /// </summary>
        public void ChangeLanguage(string p_strLanguage)
        {
        }

        public void SerializeDT(ref FileStream p_objFileStream, ref BinaryFormatter p_objBinaryFormatter)
        {
            m_dtContacts.RemotingFormat = SerializationFormat.Binary;
            p_objBinaryFormatter.Serialize(p_objFileStream, m_dtContacts);
        }

        public void DeSerializeDT(ref FileStream p_objFileStream, ref BinaryFormatter p_objBinaryFormatter)
        {
            ContactDataTable = (DataTable)p_objBinaryFormatter.Deserialize(p_objFileStream);
        }

        #endregion Public Methods

        #region Private Methods

        private void m_dgvContacts_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                DataRow drContact = Get_Current_Selected_Row();
                if (drContact != null && OnFetchingContact != null)
                {
                    OnFetchingContact(drContact["ContactID"]);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "m_dgvContacts_SelectionChanged", ex);
            }
        }

        private void m_dgvContacts_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_dgvContacts.IsCurrentCellDirty)
            {
                m_dgvContacts.CommitEdit(DataGridViewDataErrorContexts.Commit);
                m_dgvContacts.EndEdit();
                CheckUncheckOnlyTopCkBox();
            }
        }

        private void m_ckBoxTop_CheckedChanged(object sender, EventArgs e)
        {
            if (m_blSettingTopCkBox)
            {
                return;
            }
            foreach (DataRowView drvContact in m_dvContacts)
            {
                drvContact.Row["CheckBox"] = m_ckBoxTop.Checked;
            }
            m_dgvContacts.Refresh();
        }

        private void m_dgvContacts_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            if (e_OnMouseRightCLick != null)
            {
                e_OnMouseRightCLick();
            }
            if (Context_RightClick_Menu != null)
            {
                Context_RightClick_Menu.Show(m_dgvContacts, e.Location);
            }
        }

        #endregion Private Methods
    }
}
