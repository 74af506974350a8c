/*
 * Shows a list of journal entries in a grid under a fixed "Journal" header strip. The DataTable
 * constructor builds the grid columns from the table's schema. AssignDataTable then hands the rows
 * to the grid. The assign, refresh and clear methods can be called from any thread and move
 * themselves onto the grid's UI thread before doing their work. Clicking a row raises
 * eGetJournalObject with that row's "Tag" cell value. On load a checkbox is laid over the header
 * of column 0, and column 1's header is drawn as an attachment icon. Handlers catch their
 * exceptions and log them through MainUserControl.LogError.
 */
using log4net;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using GalneVan.Tools.SysDataGridView;
using GalneVan.Tools.SysMVPCommon;


namespace GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls
{
    /// <summary>
    /// User control to manage journals view
    /// </summary>
    public class JournalsViewUserControl : MVPUserControlView
    {
        /// <summary>
        /// Delegate for GetJournalObject event
        /// </summary>
        private delegate void m_AssignDataTable(DataTable p_Dt);

        /// <summary>
        /// Delegate to clear JournalsViewUserControl
        /// </summary>
        private delegate void m_Clear();

        /// <summary>
        /// Delegate to refresh JournalsViewUserControl
        /// </summary>
        private delegate void m_Refresh();

        /// <summary>
        /// The name of the class. Used by logger
        /// </summary>
        private const string CLASS_NAME = "JournalsViewUserControl";

        /// <summary>
        /// Public Delegate for GetJournalObject event
        /// </summary>
        /// <param name="p_JournalObj">Journal Object</param>
        public delegate void GetJournalObject(Object p_JournalObj);
        
        /// <summary>
        /// Event to get journal object
        /// </summary>
        public event GetJournalObject eGetJournalObject;

        /// <summary>
        /// Created only in the Load handler, and only when column 0 is visible; it sits over the
        /// header cell of column 0.
        /// </summary>
        private CheckBox m_CkBox;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel_Main;
        private Panel panel_Section;
        private Label label_SectionName;
        private PictureBox pictureBox_SectionIcon;
        private SysDataGridView sysDataGridViewJournals;

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public JournalsViewUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor to create columns according to given datatable.
        /// </summary>
        /// <param name="p_DataTable"></param>
        public JournalsViewUserControl(DataTable p_DataTable)
        {
            InitializeComponent();

            // Holds the column being built in each pass; every pass assigns it a new column
            // instance.
            DataGridViewColumn l_DataColumnBucket = null;

            // Creates columns  by datatable columns..
            foreach (DataColumn l_DataColumnEnt in p_DataTable.Columns)
            {
                // The type test runs before the name tests, so a Boolean column named "Image"
                // still becomes a checkbox column.
                if (l_DataColumnEnt.DataType == typeof(System.Boolean))
                {
                    l_DataColumnBucket = new DataGridViewCheckBoxColumn();
                }
                else if (l_DataColumnEnt.ColumnName == "Image")
                {
                    l_DataColumnBucket = new DataGridViewImageColumn();
                    // With NullValue cleared, rows that have no image show an empty cell instead
                    // of the grid's default placeholder image.
                    l_DataColumnBucket.DefaultCellStyle.NullValue = null;
                }
                else
                {
                    l_DataColumnBucket = new DataGridViewTextBoxColumn();
                }

                // These two columns get an empty name and a fixed, non-resizable width of 20 px,
                // so the grid's Fill sizing does not stretch them. Because they have no usable
                // name, the Load and CellPainting handlers find them by index. They are expected
                // at positions 0 and 1.
                if (l_DataColumnEnt.ColumnName == "Select All" || l_DataColumnEnt.ColumnName == "Image")
                {
                    l_DataColumnBucket.Name = "";
                    l_DataColumnBucket.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    l_DataColumnBucket.Width = 20;
                    l_DataColumnBucket.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    l_DataColumnBucket.Resizable = DataGridViewTriState.False;
                }
                else
                {
                    l_DataColumnBucket.Name = l_DataColumnEnt.ColumnName;
                }

                // If the "Hidden" property is missing, the null converts to false and the column
                // stays visible. A string such as "true" converts. Other strings throw, and since
                // the constructor has no try/catch, construction fails.
                if (Convert.ToBoolean(l_DataColumnEnt.ExtendedProperties["Hidden"]) == true)
                {
                    l_DataColumnBucket.Visible = false;
                }

                // Columns are added in DataTable order, and that order fixes the indexes the
                // header handlers use.
                sysDataGridViewJournals.Columns.Add(l_DataColumnBucket);

            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.tableLayoutPanel_Main = new TableLayoutPanel();
            this.panel_Section = new Panel();
            this.label_SectionName = new Label();
            this.pictureBox_SectionIcon = new PictureBox();
            this.sysDataGridViewJournals = new SysDataGridView();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Section.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox_SectionIcon)).BeginInit();
            ((ISupportInitialize)(this.sysDataGridViewJournals)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Section, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.sysDataGridViewJournals, 0, 1);
            this.tableLayoutPanel_Main.Dock = DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 2;
            this.tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Size = new Size(541, 487);
            this.tableLayoutPanel_Main.TabIndex = 1;
            // 
            // panel_Section
            // 
            this.panel_Section.BackColor = Color.FromArgb(219, 234, 253);
            this.panel_Section.Controls.Add(this.label_SectionName);
            this.panel_Section.Controls.Add(this.pictureBox_SectionIcon);
            this.panel_Section.Dock = DockStyle.Fill;
            this.panel_Section.Location = new Point(0, 0);
            this.panel_Section.Margin = new Padding(0);
            this.panel_Section.Name = "panel_Section";
            this.panel_Section.Size = new Size(541, 26);
            this.panel_Section.TabIndex = 0;
            // 
            // label_SectionName
            // 
            this.label_SectionName.AutoSize = true;
            this.label_SectionName.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_SectionName.ForeColor = Color.FromArgb(61, 80, 138);
            this.label_SectionName.Location = new Point(29, 1);
            this.label_SectionName.Name = "label_SectionName";
            this.label_SectionName.Size = new Size(67, 21);
            this.label_SectionName.TabIndex = 1;
            this.label_SectionName.Text = "Journal";
            // 
            // pictureBox_SectionIcon
            // 
            this.pictureBox_SectionIcon.Image = Properties.Resources.journal;
            this.pictureBox_SectionIcon.Location = new Point(3, 1);
            this.pictureBox_SectionIcon.Margin = new Padding(0);
            this.pictureBox_SectionIcon.Name = "pictureBox_SectionIcon";
            this.pictureBox_SectionIcon.Size = new Size(24, 22);
            this.pictureBox_SectionIcon.TabIndex = 0;
            this.pictureBox_SectionIcon.TabStop = false;
            // 
            // sysDataGridViewJournals
            // 
            this.sysDataGridViewJournals.AllowUserToAddRows = false;
            this.sysDataGridViewJournals.AllowUserToDeleteRows = false;
            this.sysDataGridViewJournals.AllowUserToResizeRows = false;
            this.sysDataGridViewJournals.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.sysDataGridViewJournals.BackgroundColor = Color.White;
            this.sysDataGridViewJournals.BorderStyle = BorderStyle.None;
            this.sysDataGridViewJournals.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(219, 234, 253);
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.sysDataGridViewJournals.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.sysDataGridViewJournals.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sysDataGridViewJournals.Dock = DockStyle.Fill;
            this.sysDataGridViewJournals.EnableHeadersVisualStyles = false;
            this.sysDataGridViewJournals.GridColor = Color.FromArgb(190, 218, 255);
            this.sysDataGridViewJournals.Location = new Point(0, 26);
            this.sysDataGridViewJournals.Margin = new Padding(0);
            this.sysDataGridViewJournals.Name = "sysDataGridViewJournals";
            this.sysDataGridViewJournals.PagingSize = 0;
            this.sysDataGridViewJournals.ReadOnly = true;
            this.sysDataGridViewJournals.RowHeadersVisible = false;
            this.sysDataGridViewJournals.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.sysDataGridViewJournals.Size = new Size(541, 461);
            this.sysDataGridViewJournals.TabIndex = 1;
            this.sysDataGridViewJournals.VirtualMode = true;
            this.sysDataGridViewJournals.CellPainting += new DataGridViewCellPaintingEventHandler(this.sysDataGridViewJournals_CellPainting);
            this.sysDataGridViewJournals.CellClick += new DataGridViewCellEventHandler(this.sysDataGridViewJournals_CellClick);
            // 
            // JournalsViewUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Name = "JournalsViewUserControl";
            this.Size = new Size(541, 487);
            this.Load += new EventHandler(this.JournalsViewUserControl_Load);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Section.ResumeLayout(false);
            this.panel_Section.PerformLayout();
            ((ISupportInitialize)(this.pictureBox_SectionIcon)).EndInit();
            ((ISupportInitialize)(this.sysDataGridViewJournals)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Assign given datatable to Journal gridview.
        /// </summary>
        /// <param name="p_DataTable">Datatable that will be assign.</param>
        public void AssignDataTable(DataTable p_DataTable)
        {
            try
            {
                // When the caller is off the UI thread, Invoke runs this same method on the UI
                // thread and blocks until it finishes. The return then stops the body from running
                // a second time on the calling thread.
                if (sysDataGridViewJournals.InvokeRequired)
                {
                    sysDataGridViewJournals.Invoke(new m_AssignDataTable(AssignDataTable), p_DataTable);
                    return;
                }

                sysDataGridViewJournals.SetVirtualDataSource(p_DataTable);
            }
            catch (Exception l_Ex)
            {
                // Exceptions raised inside the marshalled call also reach this catch and are only
                // logged, so callers never see a failure.
                MainUserControl.LogError(CLASS_NAME, "AssignDataTable", l_Ex);
            }
        }

        /// <summary>
        /// Refresh datagridview.
        /// </summary>
        public void UpdateJournalsViewUserCtrl()
        {
            try
            {
                if (sysDataGridViewJournals.InvokeRequired)
                {
                    sysDataGridViewJournals.Invoke(new m_Refresh(UpdateJournalsViewUserCtrl));
                    return;
                }

                sysDataGridViewJournals.UpdateSysGridView();
            }
            catch (Exception l_Exp)
            {
                // The error is logged under the name "Refresh", not the method's own name.
                MainUserControl.LogError(CLASS_NAME, "Refresh", l_Exp);
            }

        }

        public void ClearJournalsViewUserCtrl()
        {
            try
            {
                if (sysDataGridViewJournals.InvokeRequired)
                {
                    sysDataGridViewJournals.Invoke(new m_Clear(ClearJournalsViewUserCtrl));
                    return;
                }

                // Removes only the rows currently held by the grid; the columns built in the
                // constructor remain.
                sysDataGridViewJournals.Rows.Clear();
            }
            catch (Exception l_Exp)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearMailsViewUserCtrl", l_Exp);
            }
        }

        private void sysDataGridViewJournals_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A row index of -1 means a column header was clicked, which carries no journal
                // object.
                if (e.RowIndex == -1)
                    return;

                // Requires a column named "Tag" in the source table; it may be hidden through the
                // "Hidden" property. If that column is absent, the lookup throws and the catch
                // logs it.
                object tag = sysDataGridViewJournals.Rows[e.RowIndex].Cells["Tag"].Value;

                // A null tag or an event with no subscribers raises nothing.
                if (tag != null && eGetJournalObject != null)
                {
                    eGetJournalObject(tag);
                }
            }
            catch (Exception l_Exp)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewJournals_CellClick", l_Exp);
            }
        }

        private void JournalsViewUserControl_Load(object sender, EventArgs e)
        {
            try
            {

                // The select-all column sits at index 0 and has an empty name; with no columns
                // the index lookup throws, and the catch logs it. The checkbox is only added
                // when the column is shown.
                if (!sysDataGridViewJournals.Columns[0].Visible)
                    return;

                // Add header custom checkbox               
                m_CkBox = new CheckBox();

                // Gets the bounds of column 0's header cell (row -1), relative to the grid,
                // clipped to the visible area.
                Rectangle l_Rectangle = sysDataGridViewJournals.GetCellDisplayRectangle(0, -1, true);

                // Checkbox box location.
                m_CkBox.Size = new Size(16, 16);
                m_CkBox.BackColor = Color.Transparent;
                // Centres the 16 px box in the header cell. For a 20 x 24 header, x = 10 - 8 + 1 =
                // 3 and y = 12 - 8 = 4. The width is used for the vertical offset, which gives the
                // same result because the box is square.
                m_CkBox.Location = new Point(l_Rectangle.Width / 2 - m_CkBox.Width / 2 + 1, l_Rectangle.Height / 2 - m_CkBox.Width / 2);
                // Added as a child of the grid, so the computed point is in grid coordinates.
                sysDataGridViewJournals.Controls.Add(m_CkBox);
            }
            catch (Exception l_Exp)
            {
                MainUserControl.LogError(CLASS_NAME, "JournalsViewUserControl_Load", l_Exp);
            }

        }

        private void sysDataGridViewJournals_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (sysDataGridViewJournals != null)
                {
                    // Row -1 at column index 1 is the header of the second table column, the
                    // "Image" column when it comes second. The attachment image is stretched to
                    // the cell bounds.
                    if (e.RowIndex == -1 && e.ColumnIndex == 1)
                    {
                        e.Graphics.DrawImage(Properties.Resources.Attachment, e.CellBounds);
                        // Marking the event handled suppresses the default header painting, so no
                        // text or border is drawn for that cell.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception l_Exp)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewJournals_CellPainting", l_Exp);
            }
        }
    }


}
