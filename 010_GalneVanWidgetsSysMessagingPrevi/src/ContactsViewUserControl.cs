/*
 * A contacts grid control that shows rows from a DataTable. The constructor that takes a DataTable
 * builds the grid columns from that table's columns. After that, AssignDataTable supplies rows as
 * a virtual data source, and UpdateContactsViewUserCtrl and ClearContactsViewUserCtrl refresh or
 * empty the grid. Each of these three public methods calls itself through Invoke when it is
 * reached from a non-UI thread. Clicking a data row passes that row's "Tag" cell value to the
 * eGetContactObject subscribers. On load, a checkbox is laid over the header of column 0 when the
 * "Select All" column is visible.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.SysEncodedValues;
using TORTEZA.SysMessagingItems;
using GalneVan.Tools.SysMVPCommon;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    public partial class ContactsViewUserControl : MVPUserControlView
    {
        #region Constructors

        private const string CLASS_NAME = "ContactsViewUserControl";

        public ContactsViewUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds one grid column per DataTable column, in table order: a checkbox column for
        /// Boolean, an image column for the column named after EnumPreviewListWidget.Image, and a
        /// text column otherwise. This constructor has no try/catch, so a null table throws to the
        /// caller.
        /// </summary>
        public ContactsViewUserControl(DataTable p_ColsDataTable)
        {
            InitializeComponent();

            DataGridViewColumn newColumn = null;

            foreach (DataColumn dataTableCol in p_ColsDataTable.Columns)
            {
                // Create DataGridView Columns
                if (dataTableCol.DataType == typeof (Boolean))
                {
                    newColumn = new DataGridViewCheckBoxColumn();
                }
                else if (dataTableCol.ColumnName == EnumPreviewListWidget.Image.ToString())
                {
                    newColumn = new DataGridViewImageColumn();
                    // A null NullValue leaves rows without an image blank instead of showing the
                    // default missing-image icon.
                    newColumn.DefaultCellStyle.NullValue = null;
                }
                else
                {
                    newColumn = new DataGridViewTextBoxColumn();
                }

                // The "Select All" and image columns become fixed, centred, 20-pixel columns with
                // empty headers. Only "Select All" keeps its name, because the Load handler looks
                // that column up by name.
                if ((dataTableCol.ColumnName == "Select All") ||
                    (dataTableCol.ColumnName == EnumPreviewListWidget.Image.ToString()))
                {
                    newColumn.Name = (dataTableCol.ColumnName == "Select All") ? dataTableCol.ColumnName : string.Empty;
                    newColumn.HeaderText = string.Empty;
                    newColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    newColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    newColumn.Width = 20;
                    newColumn.Resizable = DataGridViewTriState.False;
                }
                else
                {
                    newColumn.Name = dataTableCol.ColumnName;
                }
                // A missing "Hidden" extended property yields null, and Convert.ToBoolean(null) is
                // false, so the column stays visible.
                if (Convert.ToBoolean(dataTableCol.ExtendedProperties[EnumXMLTagName.Hidden.ToString()]))
                {
                    newColumn.Visible = false;
                }

                this.sysDataGridViewContacts.Columns.Add(newColumn);
            }
        }

        #endregion

        #region Public Methods
        private delegate void m_AssignDataTable(DataTable p_Dt);
        public void AssignDataTable(DataTable p_DataTable)
        {
            try
            {
                if (sysDataGridViewContacts.InvokeRequired)
                {
                    // Invoke runs this same method synchronously on the grid's thread, where
                    // InvokeRequired is false. The return stops the data source from being set a
                    // second time on the calling thread.
                    this.sysDataGridViewContacts.Invoke(new m_AssignDataTable(AssignDataTable), p_DataTable);

                    return;
                }
                
                this.sysDataGridViewContacts.SetVirtualDataSource(p_DataTable);

            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "AssignDataTable", ex);
            }
        }
        private delegate void m_Refresh();
        public void UpdateContactsViewUserCtrl()
        {
            try
            {
                if (this.sysDataGridViewContacts.InvokeRequired)
                {
                    this.sysDataGridViewContacts.Invoke(new m_Refresh(UpdateContactsViewUserCtrl));
                    return;
                }

                this.sysDataGridViewContacts.UpdateSysGridView();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Refresh", ex);
            }
        }
        private delegate void m_Clear();
        public void ClearContactsViewUserCtrl()
        {
            try
            {
                if (this.sysDataGridViewContacts.InvokeRequired)
                {
                    this.sysDataGridViewContacts.Invoke(new m_Clear(ClearContactsViewUserCtrl));
                    return;
                }

                this.sysDataGridViewContacts.Rows.Clear();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearContactsViewUserCtrl", ex);
            }
        }
        #endregion // Public Methods

        #region Private Methods

        private void tableLayoutPanel_Main_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Rectangle rect = tableLayoutPanel_Main.ClientRectangle;
                // DrawRectangle covers height + 1 rows, so shrinking the height by 1 keeps the
                // bottom edge visible. For a 435-high panel, the edge lands on y = 434, the last
                // client row.
                rect.Height -= 1;
                e.Graphics.DrawRectangle(Pens.SkyBlue, rect);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "tableLayoutPanel_Main_Paint", ex);
            }
        }

        private void sysDataGridViewContacts_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks report RowIndex -1 and carry no contact, so they are ignored.
                if (e.RowIndex == -1)
                {
                    return;
                }

                // The grid must have a column named "Tag". Without it, the indexer throws, and the
                // exception is only logged.
                object contactTagObj = this.sysDataGridViewContacts.Rows[e.RowIndex].Cells["Tag"].Value;

                // With no subscriber, the delegate is null, and the call throws a
                // NullReferenceException that is caught and logged.
                this.m_GetContactObject(contactTagObj);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewContacts_CellClick", ex);
            }
        }

        private void ContactsViewUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                // If there is no "Select All" column, the lookup returns null and the exception is
                // logged, so no checkbox is added.
                if (!this.sysDataGridViewContacts.Columns["Select All"].Visible)
                {
                    return;
                }
                m_CkBox = new CheckBox();
                // Row index -1 gives the header cell of column 0, which the checkbox is centred
                // in.
                Rectangle rect = this.sysDataGridViewContacts.GetCellDisplayRectangle(0, -1, true);
                m_CkBox.Size = new Size(16, 16);
                m_CkBox.BackColor = Color.Transparent;
                // For a header 20 wide and 22 high: x = 10 − 8 + 1 = 3 and y = 11 − 8 = 3.
                Point p1 = new Point(rect.Width / 2 - m_CkBox.Width / 2 + 1, rect.Height / 2 - m_CkBox.Height / 2);
                m_CkBox.Location = p1;
                sysDataGridViewContacts.Controls.Add(m_CkBox);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ContactsViewUserControl_Load", ex);
            }
        }

        private void sysDataGridViewContacts_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Header cell 1 is drawn as the Attachment image stretched to the cell bounds.
                // Setting Handled stops the default header text and background from painting over
                // it.
                if (sysDataGridViewContacts != null && e.RowIndex == -1 && e.ColumnIndex == 1)
                {
                    e.Graphics.DrawImage(Properties.Resources.Attachment, e.CellBounds);
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewContacts_CellPainting", ex);
            }
        }
        #endregion // Private Methods    
    }
}
