using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace GalneVan.Tools.SysDataGridView
{
    /// <summary>
    /// A virtual-mode <see cref="System.Windows.Forms.DataGridView">System.Windows.Forms.DataGridView</see> backed by a cached <see cref="DataTable"/>.
    /// </summary>
    public partial class SysDataGridView : DataGridView
    {
        #region member variables
        private int m_TotalPage = 0;
        private int m_CurrentPage = 0;
        private int m_RecordCount = 0;
        private DataTable m_PageTable = null;
        /// <summary>
        /// Source for virtual mode. RowCount follows this table's row count and cells are read from
        /// it on demand, so after rows are added or removed UpdateSysGridView must be called.
        /// </summary>
        public DataTable m_dtCacheSource = null;

        private int m_PagingSize = 0;

        /// <summary>
        /// Gets or sets the PagingSize
        /// </summary>
        public int PagingSize
        {
            get { return m_PagingSize; }
            set { m_PagingSize = value; }
        }
        #endregion // Member variables

        #region constructors and destructors
        public SysDataGridView()
        {
            SetGridProperties();            
        }
        #endregion // Constructors and destructors
        
        /// <summary>
        /// Clears the rows of the cached <see cref="DataTable"/> and refreshes the <see cref="DataGridView"/>.
        /// </summary>
        public void ClearSysGridView()
        {
            try
            {
                // With no table set this throws, and the empty catch then skips the refresh,
                // leaving RowCount as it was.
                m_dtCacheSource.Rows.Clear();
                UpdateSysGridView();
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Updates the <see cref="DataGridView"/> with the specified <see cref="System.Data.DataTable"/>.
        /// </summary>
        /// <param name="p_objDataTable">The P_obj data table.</param>
        public void SetVirtualDataSource(DataTable p_objDataTable)
        {
            try
            {
                m_dtCacheSource = p_objDataTable;
                UpdateSysGridView();
            }
            catch
            {}
        }

        /// <summary>
        /// Refreshes the <see cref="DataGridView"/>.
        /// </summary>
        public void UpdateSysGridView()
        {
            try
            {
                if (m_dtCacheSource != null && m_dtCacheSource.Rows != null)
                {
                    // In virtual mode the grid requests values only for rows below RowCount, so
                    // this has to match the table or cells go missing or read out of range.
                    this.RowCount = m_dtCacheSource.Rows.Count;
                }
                else
                {
                    // With no table the grid shows no rows.
                    this.RowCount = 0;
                }
            }
            catch (Exception Ex)
            {
                this.RowCount = 0;
            }
        }
        /// <summary>
        /// Reinitializes the grid and resets the current page when there is more than one page.
        /// </summary>
        /// <param name="p_objRecordTable">The table holding the records.</param>
        /// <param name="p_intPagingSize">The number of records to display per page.</param>
        /// <param name="p_strFolderName">The name of the folder the records belong to.</param>
        public void SetPageControlData(ref DataTable p_objRecordTable, int p_intPagingSize, string p_strFolderName)
        {
            try
            {
                initGrid();
                // The page is reset to the first page only when more than one page was counted by
                // the scroll handlers.
                if (m_TotalPage > 1)
                    m_CurrentPage = 0;
            }
            catch (Exception Ex)
            {
            }
        }
        /// <summary>
        /// Handles CellClick Event
        /// </summary>
        private void SysDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Checkbox clicks flip the value in the cached row itself, and Refresh makes
                // CellValueNeeded read the new value. The grid column index is used as the table
                // column index here.
                if (this.Columns[e.ColumnIndex].GetType() == typeof(DataGridViewCheckBoxColumn))
                {
                    bool cellVal = Convert.ToBoolean(m_dtCacheSource.Rows[e.RowIndex][e.ColumnIndex]);
                    m_dtCacheSource.Rows[e.RowIndex][e.ColumnIndex] = !cellVal;
                    this.Refresh();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Handles CellValueNeeded Event
        /// </summary>
        public void SysDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // Grid columns must follow the table's column order. An out-of-range index is
                // swallowed and the cell stays empty.
                object o = m_dtCacheSource.Rows[e.RowIndex][e.ColumnIndex];
                // Mono's image cells format neither DBNull nor byte[]: an empty cell is handed on as
                // null, a picture's bytes as the image.
                if (o is byte[] && Columns[e.ColumnIndex] is DataGridViewImageColumn)
                {
                    o = Image.FromStream(new System.IO.MemoryStream((byte[])o));
                }
                e.Value = o == DBNull.Value ? null : o;
            }
            catch (Exception ex)
            {}
        }

        /// <summary>
        /// Handles MouseWheel Event
        /// </summary>
        private void SysDataGridView_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                int intScrollVal = e.Delta;
                // Paging reads DataSource, not the cached table, so it acts only when a DataSource
                // is also bound.
                if (DataSource != null)
                {
                    DataTable objDT = (DataTable)DataSource;
                    // A negative Delta means the wheel turned toward the user.
                    if (intScrollVal < 0) // Scroll Down
                    {
                        m_RecordCount = objDT.Rows.Count;
                        // Rounds the page count up: 25 rows with a PagingSize of 10 give 3 pages,
                        // and 20 rows give 2. A PagingSize of zero throws here, before the page is
                        // advanced.
                        if ((m_RecordCount % m_PagingSize) == 0)
                        {
                            m_TotalPage = objDT.Rows.Count / m_PagingSize;
                        }
                        else
                        {
                            m_TotalPage = (objDT.Rows.Count / m_PagingSize) + 1;
                        }
                        m_CurrentPage++;
                        if (m_CurrentPage <= m_TotalPage)
                        {
                            initGrid();
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Handles Scroll Event
        /// </summary>
        private void SysDataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Only a single-step forward scroll advances the page. Other scroll types leave
                // paging unchanged.
                if (e.Type == ScrollEventType.SmallIncrement && DataSource != null)
                {
                    DataTable objDT = (DataTable)DataSource;
                    // Here the page advances before the total is computed, so it still moves on if
                    // a zero PagingSize throws below.
                    m_CurrentPage++;

                    m_RecordCount = objDT.Rows.Count;
                    if ((m_RecordCount % m_PagingSize) == 0)
                    {
                        m_TotalPage = objDT.Rows.Count / m_PagingSize;
                    }
                    else
                    {
                        m_TotalPage = (objDT.Rows.Count / m_PagingSize) + 1;
                    }

                    if (m_CurrentPage <= m_TotalPage)
                    {
                        initGrid();
                    }
                } // if Increment
            }
            catch { }
        }

        /// <summary>
        /// Grid initialization hook; currently does nothing.
        /// </summary>
        public void initGrid()
        {
        }

        /// <summary>
        /// Handles CellPainting Event.
        /// </summary>
        private void SysDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Perform custom painting for column headers.
                if (e.RowIndex < 0)
                {
                    // A negative row index covers the column headers and the top-left corner cell.
                    // Both get a vertical white-to-light-blue gradient.
                    System.Drawing.Brush gradientBrush =
                    new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds,
                    Color.White,
                    Color.FromArgb(190, 218, 255),
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(gradientBrush, e.CellBounds);
                    gradientBrush.Dispose();
                    // Only the border and text are drawn over the gradient, so the default
                    // background does not cover it.
                    e.Paint(e.CellBounds,
                    DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                    // Marking the event handled stops the grid from painting its own header over
                    // this one.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {}            
        }
    }
}
