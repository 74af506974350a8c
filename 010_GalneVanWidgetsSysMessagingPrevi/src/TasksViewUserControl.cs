/*
 * Grid of tasks whose columns are built from a DataTable's schema and whose rows come from a
 * virtual data source. AssignDataTable, UpdateTasksViewUserCtrl and ClearTasksViewUserCtrl may be
 * called from any thread: each one re-invokes itself on the grid's UI thread before touching the
 * grid. Clicking a body row raises eGetTaskObject with that row's "Tag" cell value. On load, a
 * checkbox is laid over the header of column 0, and the header of column 1 is painted with the
 * attachment image.
 */
namespace GalneVan.Widgets.SysMessagingPreviewList
{
    using System.Windows.Forms;
    using System;
    using GalneVan.Tools.SysDataGridView;
    using System.Data;
    using System.Drawing;

    public partial class TasksViewUserControl : GalneVan.Tools.SysMVPCommon.MVPUserControlView
    {
        private const string CLASS_NAME = "TasksViewUserControl";
        /// <summary>
        /// Created only in the Load handler, and only when column 0 is visible.
        /// </summary>
        private CheckBox m_CkBox;

        public delegate void GetTaskObject(object p_TaskObj);
        /// <summary>
        /// Raised from CellClick with the non-null value of the clicked row's "Tag" cell.
        /// </summary>
        public event GetTaskObject eGetTaskObject;

        public TasksViewUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds one grid column per DataColumn, in table order. A Boolean column becomes a checkbox
        /// column even if it is named "Image", because the type test runs first.
        /// </summary>
        public TasksViewUserControl(DataTable p_ColsDataTable)
        {
            InitializeComponent();

            DataGridViewColumn t_Col = null;

            foreach (DataColumn column in p_ColsDataTable.Columns)
            {
                if (column.DataType == typeof(Boolean))
                {
                    t_Col = new DataGridViewCheckBoxColumn();
                }
                else if (column.ColumnName == "Image")
                {
                    t_Col = new DataGridViewImageColumn();
                    // A null NullValue makes empty image cells draw nothing instead of the grid's
                    // default placeholder image.
                    t_Col.DefaultCellStyle.NullValue = null;
                }
                else
                {
                    t_Col = new DataGridViewTextBoxColumn();
                }

                // "Select All" and "Image" columns get a fixed, centred, unnamed 20-pixel width
                // that the user cannot resize. AutoSizeMode None keeps them at that width once
                // Fill mode is applied below.
                if (column.ColumnName == "Select All" || column.ColumnName == "Image")
                {
                    t_Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    t_Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    t_Col.Name = "";
                    t_Col.Width = 20;
                    t_Col.Resizable = DataGridViewTriState.False;
                }
                else
                {
                    t_Col.Name = column.ColumnName;
                }

                // A missing "Hidden" property gives null, and Convert.ToBoolean(null) is false, so
                // such a column stays visible.
                if (Convert.ToBoolean(column.ExtendedProperties["Hidden"]))
                {
                    t_Col.Visible = false;
                }

                this.sysDataGridViewTasks.Columns.Add(t_Col);
            }

            this.sysDataGridViewTasks.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        public void AssignDataTable(DataTable p_DataTable)
        {
            try
            {
                // When called off the UI thread, the method calls itself synchronously through
                // Invoke and then returns, so the grid update below only ever runs on the UI
                // thread.
                if (this.sysDataGridViewTasks.InvokeRequired)
                {
                    this.sysDataGridViewTasks.Invoke(new m_AssignDataTable(this.AssignDataTable), new object[] { p_DataTable });
                    return;
                }

                this.sysDataGridViewTasks.SetVirtualDataSource(p_DataTable);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "AssignDataTable", ex);
            }
        }

        private delegate void m_AssignDataTable(DataTable p_Dt);

        public void UpdateTasksViewUserCtrl()
        {
            try
            {
                if (this.sysDataGridViewTasks.InvokeRequired)
                {
                    this.sysDataGridViewTasks.Invoke(new m_Refresh(this.UpdateTasksViewUserCtrl));
                    return;
                }

                this.sysDataGridViewTasks.UpdateSysGridView();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "Refresh", ex);
            }
        }

        private delegate void m_Refresh();

        public void ClearTasksViewUserCtrl()
        {
            try
            {
                if (this.sysDataGridViewTasks.InvokeRequired)
                {
                    this.sysDataGridViewTasks.Invoke(new m_Clear(this.ClearTasksViewUserCtrl));
                    return;
                }

                this.sysDataGridViewTasks.Rows.Clear();
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearTasksViewUserCtrl", ex);
            }
        }

        private delegate void m_Clear();

        private void sysDataGridViewTasks_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Row index -1 is the column header row, so header clicks raise no event.
                if (e.RowIndex == -1)
                {
                    return;
                }

                // This lookup needs a grid column named "Tag". If no such column exists, it throws
                // and the error is logged.
                object t_Obj = this.sysDataGridViewTasks.Rows[e.RowIndex].Cells["Tag"].Value;

                if (t_Obj != null && eGetTaskObject != null)
                {
                    eGetTaskObject(t_Obj);
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewTasks_CellClick", ex);
            }
        }

        private void TasksViewUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                // When column 0 is hidden no checkbox is created, so m_CkBox stays null.
                if (!this.sysDataGridViewTasks.Columns[0].Visible)
                {
                    return;
                }

                this.m_CkBox = new CheckBox();
                // Row index -1 with cutOverflow true gives the visible rectangle of column 0's
                // header cell.
                Rectangle r_Rect = this.sysDataGridViewTasks.GetCellDisplayRectangle(0, -1, true);
                this.m_CkBox.Size = new Size(16, 16);
                this.m_CkBox.BackColor = Color.Transparent;

                // This centres the 16x16 box in the header cell. For a 20x24 header, x = 10 - 8 +
                // 1 = 3 and y = 12 - 8 = 4. The rectangle's X is not added, so the offset is
                // measured from the grid's left edge.
                Point p_Location = new Point(r_Rect.Width / 2 - this.m_CkBox.Width / 2 + 1, r_Rect.Height / 2 - this.m_CkBox.Height / 2);
                this.m_CkBox.Location = p_Location;
                this.sysDataGridViewTasks.Controls.Add(this.m_CkBox);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "TasksViewUserControl_Load", ex);
            }
        }

        private void sysDataGridViewTasks_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (this.sysDataGridViewTasks != null)
                {
                    // Only the header cell of column 1 is painted. The image is stretched to the
                    // cell bounds, and setting Handled skips the grid's default header drawing for
                    // that cell.
                    if (e.RowIndex == -1 && e.ColumnIndex == 1)
                    {
                        e.Graphics.DrawImage(Properties.Resources.Attachment, e.CellBounds);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewTasks_CellPainting", ex);
            }
        }
    }
}
