/*
 * Shows a paged result table in a flat grid that holds only a window of rows and asks the table
 * for more as the user scrolls. SetBindingDataSource builds the grid columns from a
 * DataTableWithPaging and subscribes to its insert, remove and clear events. Those handlers add or
 * drop rows at the top or bottom of the grid, and they marshal to the UI thread with Invoke when
 * they are raised elsewhere. The scroll bar and mouse wheel handlers turn movement into a position
 * (Start or End) and a size of change, then queue the table's UpdateDataTable on the thread pool.
 * They skip this while the table reports IsInProcess. The bound table is shared by these handlers,
 * so it must be bound before scrolling has any effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using CG.Controls.Grid;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Filter;
using CG.Controls.Grid.Cells;
using CG.Controls.Grid.Render;
using CG.Controls.Grid.Columns;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// TreeListView class which supports Paging.
    /// </summary>
    internal class TreeListViewWithPaging : TreeListView
    {
        /// <summary>
        /// Source label passed with each error to SearchUserControl.LogError.
        /// </summary>
        private const string CLASS_NAME = "TreeListViewWithPaging";

        /// <summary>
        /// The paging table behind the grid: its events feed the row handlers, and the scroll and
        /// wheel handlers send it update requests. Those handlers cast it with "as
        /// ProcessResultItem", so while it is null or of another type the cast yields null and
        /// reading IsInProcess throws. The catch then logs the error and no page is requested.
        /// </summary>
        DataTableWithPaging m_objDataTableWithPaging;

        /// <summary>
        /// Setting this directly does not subscribe to the table's events; SetBindingDataSource
        /// does both. RegisterDataTableEvents(false) detaches from whatever this field holds, so it
        /// has to run before the field is replaced.
        /// </summary>
        public DataTableWithPaging ObjDataTableWithPaging
        {
            get { return m_objDataTableWithPaging; }
            set { m_objDataTableWithPaging = value; }
        }

        private delegate void delegate_InsertRow(DataRow p_dataRow, int p_index);
        /// <summary>
        /// Parameterless callback used to run RefreshTreeListRow and unbindDataTable through
        /// Invoke.
        /// </summary>
        private delegate void delegate_RefreshTreeListView();
        /// <summary>
        /// Lets OnLanguageChanged re-run itself on the UI thread.
        /// </summary>
        internal delegate void delegate_LanguageChanged(string p_language);

        public delegate void AddRowDetails(TreeListRow p_treeListRow);

        /// <summary>
        /// Raised from createTreeListRow for each new row whose RowDetails is still null, so a
        /// subscriber can attach details before the row is shown.
        /// </summary>
        public event AddRowDetails OnAddRowDetails;

        /// <summary>
        /// Applies the grid settings and hooks the scroll and wheel handlers at construction, so
        /// they are live before any table is bound.
        /// </summary>
        public TreeListViewWithPaging()
        {

            try
            {
                setProperties();
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "SysTreeListView", objExcep);
            }
           
        }
        #region Public member functions
        /// <summary>
        /// To clear the rows
        /// </summary>
        internal void Reset()
        {
            try
            {
                // Only the displayed rows go; columns, the bound table and its event subscriptions
                // stay, so later inserts still arrive.
                if ((this.Rows != null))
                {
                    this.Rows.Clear();
                }
            }
            catch (Exception objExp)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", objExp);
            }
        }
        /// <summary>
        /// To set columns properties
        /// </summary>
        internal void OnLanguageChanged(string p_language)
        {
            try
            {
                // Without a handle Invoke would throw and there is nothing to relabel, so the call
                // is ignored rather than queued.
                if (this.IsHandleCreated == false)
                    return;

                if (this.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has relabelled the
                    // columns.
                    this.Invoke(new delegate_LanguageChanged(OnLanguageChanged), new object[] { p_language });
                    return;
                }

                try
                {
                    if ((this.Columns != null))
                    {
                        foreach (CG.Controls.Grid.Data.TreeListColumn objTreeListColumn in this.Columns)
                        {
                            try
                            {
                                // The column Name holds the data column name and is looked up as a
                                // resource key. This replaces any header taken from the
                                // visible-columns dictionary, and a lookup that fails inside
                                // getColumnDisplayName sets the header to an empty string.
                                objTreeListColumn.Text = getColumnDisplayName(objTreeListColumn.Name);
                            }
                            catch (System.Exception objEx)
                            { 
                                //exception occured because some columns not added by application 
                            }
                        }
                    }
                }
                catch (System.Exception objInnerException)
                {
                    SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", objInnerException);
                }
            }
            catch (System.Exception objException) { 
                //exception occured when columns are deleted or created. 
            }
        }
        #endregion
        #region private member functions
        /// <summary>
        /// To set properties of the control
        /// </summary>
        private void setProperties()
        {
            try
            {   
                this.ShowSelectionBorder = true;
                this.ColumnAdjustMode = ColumnAdjustMode.FitSmooth;
                this.SelectionType = SelectionType.CompleteRow;
                this.ShowRowHeaders = false;
                this.ShowHeaderSelection = false;
                // With sorting off, rows stay in insertion order, which the remove handler relies
                // on when it drops row 0 or the last row. TreeMode off gives a flat list.
                this.AllowSort = false;
                this.Renderer = new Office2007TreeListRenderer();
                this.MultiSelect = false;
                this.TreeMode = false;
                this.GridLineColorHorizontal = Color.FromArgb(200, 220, 255);
                this.GridLines = GridLines.Horizontal;

                // Both handlers turn user movement into page requests through
                // RaiseEventUpdateDataTable.
                this.VerticalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VerticalScrollBar_Scroll);
                this.MouseWheel += new System.Windows.Forms.MouseEventHandler(TreeListViewWithPaging_MouseWheel);
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetProperties", objExcep);
            }
        }

        private String getColumnDisplayName(string p_name)
        {
            String strPropertyValue = "";
            String strResourceValue = "";

            try
            {
                // Example: a column named "subject" gives the key
                // SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SUBJECT; ToUpper uses the current culture.
                strPropertyValue = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_" + p_name.ToUpper();
                strResourceValue = ResourceFetcher.GetStringValue(strPropertyValue);
            }
            catch (Exception objEx)
            {
                // A null name or a failed lookup is logged, and the empty starting value is
                // returned.
                SearchUserControl.LogError(CLASS_NAME, "getColumnDisplayName", objEx);
            }
            finally
            {
                strPropertyValue = null;
            }
            return strResourceValue;

           
        }

        /// <summary>
        /// To set BindingDataSource of the tree list view,
        /// </summary>
        /// <param name="p_objDataTableWithPaging"></param>
        /// <param name="p_visibleColumnsDictionary"></param>
        public void SetBindingDataSource(DataTableWithPaging p_objDataTableWithPaging, Dictionary<string, string> p_visibleColumnsDictionary)
        {
            try
            {
                m_objDataTableWithPaging = p_objDataTableWithPaging;

                // Each call adds one more subscription, so binding the same table twice without
                // RegisterDataTableEvents(false) in between makes every event run twice. Columns
                // are appended below; existing grid columns are not cleared.
                RegisterDataTableEvents(true);

                foreach (DataColumn objColumn in m_objDataTableWithPaging.Columns)
                {
                    
                    // With AddCheckBoxColumn set, the table's first column is shown as a fixed
                    // "Select" check box column instead of a data column. createTreeListRow fills
                    // it with CheckBoxCells to match.
                    if (m_objDataTableWithPaging.AddCheckBoxColumn && m_objDataTableWithPaging.Columns[0] == objColumn)
                    {
                        string strName = "Select";
                        addCheckBoxColumn(strName);
                        continue;
                    }

                    string strColumnName = objColumn.ColumnName;
                    string strDisplayName = objColumn.ColumnName;
                    try
                    {
                        int intColumnIndex = m_objDataTableWithPaging.Columns.IndexOf(objColumn);

                        // A dictionary entry renames the header. A column missing from the
                        // dictionary, or a null dictionary, keeps the data column name as header
                        // text, and the column is added either way.
                        if (p_visibleColumnsDictionary != null && p_visibleColumnsDictionary.ContainsKey(strColumnName))
                            strDisplayName = p_visibleColumnsDictionary[strColumnName];

                        TreeListColumn objTreeListColumn = createTreeListColumn(strColumnName, strDisplayName);

                        // Only the length of ColumnsToHide is used. With a length of 2, the
                        // columns at indexes 1 and 2 are hidden and index 0 always stays visible;
                        // a null array hides nothing.
                        if (0 < intColumnIndex)
                        {
                            if (m_objDataTableWithPaging.ColumnsToHide != null && intColumnIndex <= m_objDataTableWithPaging.ColumnsToHide.Length)
                            {
                                objTreeListColumn.Visible = false;
                            }
                        }

                        // Hidden columns are still added, so grid column indexes keep matching
                        // DataTable column indexes and the cells built per row.
                        this.Columns.Add(objTreeListColumn);
                    }
                    catch (Exception objEx)
                    { 
                        SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", objEx);
                    }
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", objExcep);
            }

        }

        /// <summary>
        /// To register events of Data Table class
        /// </summary>
        /// <param name="p_register">true for registering events, false for deregistering</param>
        internal void RegisterDataTableEvents(bool p_register)
        {
            try
            {
                // Does nothing until a table is bound.
                if (m_objDataTableWithPaging != null)
                {
                    if (p_register)
                    {
                        m_objDataTableWithPaging.OnRowRemoved += new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved);
                        m_objDataTableWithPaging.OnRowInserted += new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted);
                        m_objDataTableWithPaging.OnDataTableCleared += new DataTableWithPaging.DataTableCleared(m_objDataTableWithPaging_OnDataTableCleared);
                    }
                    else
                    {
                        // Removing a newly built delegate works because delegates compare by
                        // target and method. Removing a handler that was never added has no
                        // effect.
                        m_objDataTableWithPaging.OnRowRemoved -= new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved);
                        m_objDataTableWithPaging.OnRowInserted -= new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted);
                        m_objDataTableWithPaging.OnDataTableCleared -= new DataTableWithPaging.DataTableCleared(m_objDataTableWithPaging_OnDataTableCleared);
                    }
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "RegisterDataTableEvents", objExcep);
            }
        }

        /// <summary>
        /// Called when the DataTable is changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void TreeListViewWithPaging_DataSourceChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unbind Datatable
        /// </summary>
        private void m_objDataTableWithPaging_OnUnbindDataTable()
        {
            try
            {
                if (m_objDataTableWithPaging.Stop == false)
                {
                    Invoke(new delegate_RefreshTreeListView(unbindDataTable));
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnUnbindDataTable", objExcep);
            }

        }

        /// <summary>
        /// To unbind binding data source
        /// </summary>
        private void unbindDataTable()
        {
            try
            {
                this.DataSource = null;
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "unbindDataTable", objExcep);
            }
        }

        /// <summary>
        /// turn off the exceptions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeListViewWithPaging_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// 1. Create object of CG.Controls.Grid.Data.TreeListColumn
        /// </summary>
        /// <returns>object of CG.Controls.Grid.Data.TreeListColumn</returns>
        private CG.Controls.Grid.Data.TreeListColumn createTreeListColumn(string p_name, string p_displayName)
        {
            string p_toolTip = "";
            TreeListColumn col = new TreeListColumn();
            try
            {
                col.WordWrap = true;
                getColumnDisplayName(p_name); 

                if (p_toolTip != "")
                {
                    col.Text = p_toolTip;
                }
                else
                {
                    col.Text = p_displayName;
                }
                // Name keeps the data column name, which OnLanguageChanged later turns into a
                // resource key.
                col.Name = p_name;
                col.AllowEdit = false;

            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "createTreeListColumn", objExcep);
            }
            return col;
        }

        /// <summary>
        /// 1. Add check box column to the tree list view
        /// </summary>
        private void addCheckBoxColumn(string checkBoxName)
        {
            try
            {
                // A 40-pixel column centred in both cell and header that cannot be resized or
                // edited; its filter has no UI and a fixed mode.
                TreeListCheckBoxColumn treeListColumn = new TreeListCheckBoxColumn();

                treeListColumn.Name = checkBoxName;
                treeListColumn.Filter = new CheckBoxColumnFilter(this);
                treeListColumn.Filter.HasUI = false;
                treeListColumn.Filter.FilterMode = EnFiltermode.Fixed;
                treeListColumn.AlignCellHorizontal = StringAlignment.Center;
                treeListColumn.AlignHeaderHorizontal = StringAlignment.Center;
                treeListColumn.Width = 40;
                treeListColumn.AllowEdit = false;
                treeListColumn.AllowResize = false;
                this.Columns.Add(treeListColumn);
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "addCheckBoxColumn", objExcep);
            }

        }

        /// <summary>
        /// When Data Table is Cleared
        /// </summary>
        private void m_objDataTableWithPaging_OnDataTableCleared()
        {
            try
            {
                // Runs on the calling thread; unlike the insert and remove handlers there is no
                // InvokeRequired check.
                this.Rows.Clear();
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnDataTableCleared", objExcep);
            }

        }
        /// <summary>
        /// When new row inserted on Data Table (OnDemand).
        /// </summary>
        /// <param name="p_index"></param>
        private void m_objDataTableWithPaging_OnRowInserted(DataTableWithPaging.UpdatePosition p_updatePosition, DataRow p_dataRow)
        {
            TreeListRow treeListRow = null;

            try
            {
                // Row events can come from the table's update work on another thread. In that case
                // the call is re-run on the UI thread and this pass returns.
                if (this.InvokeRequired)
                {
                    // A stopped table's row is dropped without Invoke, as StopSearch can hold the
                    // UI thread while it waits for the result processing that raised it.
                    if (m_objDataTableWithPaging.Stop == false)
                        Invoke(new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted), new object[] { p_updatePosition, p_dataRow });
                    return;
                }

                // The row is built before the Stop check below, so OnAddRowDetails subscribers may
                // see a row that is then never shown.
                treeListRow = createTreeListRow(p_dataRow);

                // Stop may have been set while the row was being built or while the Invoke waited;
                // such a row is dropped.
                if (m_objDataTableWithPaging.Stop == true)
                {
                    return;
                }

                switch (p_updatePosition)
                {
                    case DataTableWithPaging.UpdatePosition.Start:
                        // Start puts the row at the top and End appends it, since inserting at
                        // Rows.Count adds after the last row. Any other position adds nothing.
                        Rows.Insert(0, treeListRow);
                        break;
                    case DataTableWithPaging.UpdatePosition.End:
                        Rows.Insert(Rows.Count, treeListRow);
                        break;
                }

                // This code already runs on the UI thread, so Invoke runs RefreshTreeListRow at
                // once and repaints before returning. The call is skipped without a handle, where
                // Invoke would throw.
                if (m_objDataTableWithPaging.Stop == false && this.IsHandleCreated)
                    Invoke(new delegate_RefreshTreeListView(RefreshTreeListRow));

            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnRowInserted", objExcep);
            }

        }
        /// <summary>
        /// When a row is removed from Data Table (OnDemand). 
        /// </summary>
        /// <param name="p_index">index of the row removed</param>
        private void m_objDataTableWithPaging_OnRowRemoved(DataTableWithPaging.UpdatePosition p_updatePosition)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Unlike inserts, removals are marshalled even when the table is stopped.
                    Invoke(new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved), new object[] { p_updatePosition });
                    return;
                }
                switch (p_updatePosition)
                {
                    case DataTableWithPaging.UpdatePosition.Start:
                        // Mirrors the insert: Start drops the top row and End the bottom one. On
                        // an empty grid End asks for index -1, and removeTreeListRowAt swallows
                        // the resulting out-of-range exception.
                        removeTreeListRowAt(0);
                        break;
                    case DataTableWithPaging.UpdatePosition.End:
                        removeTreeListRowAt(Rows.Count - 1);
                        break;
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnRowRemoved", objExcep);
            }

        }

        /// <summary>
        /// 1. Refreshes the tree list on a thread
        /// </summary>
        private void RefreshTreeListRow()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(new delegate_RefreshTreeListView(RefreshTreeListRow));
                    return;
                }
                
                if (this.IsDisposed == false)
                {
                    // Refresh repaints immediately and is skipped once the control is disposed.
                    this.Refresh();
                }
            }
            catch (ThreadAbortException) { }//Page has Been Switched to Another Search Engine
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "RefreshTreeListRow", objExcep);
            }
        }

        /// <summary>
        /// Creates a Tree List Row 
        /// </summary>
        /// <param name="p_dataRow">DataRow</param>
        /// <returns>Tree List Row.</returns>
        private TreeListRow createTreeListRow(DataRow p_dataRow)
        {
            TreeListRow objTreeListRow = null;
            try
            {
                // Cells are added in ItemArray order, so cell N matches DataTable column N and the
                // grid column built from it.
                objTreeListRow = base.CreateRow();
                int rowIndex = -1;           
                foreach (object objrow in p_dataRow.ItemArray)
                {

                    try
                    {
                        rowIndex++;
                        // Column 0 becomes a check box cell from the boolean value. A DBNull or
                        // non-convertible value makes Convert.ToBoolean throw, and the catch puts
                        // a plain empty cell there instead.
                        if (m_objDataTableWithPaging.AddCheckBoxColumn && rowIndex == 0)
                        {
                            if (Convert.ToBoolean(p_dataRow.ItemArray[0]))
                            {
                                objTreeListRow.Cells.Add(new CheckBoxCell(CheckState.Checked));
                            }
                            else
                            {
                                objTreeListRow.Cells.Add(new CheckBoxCell(CheckState.Unchecked));
                            }
                        }
                        else
                        {
                            object obj = objrow;
                            objTreeListRow.Cells.Add(new TreeListCell(obj));
                        }

                    }
                    catch (Exception objEx)
                    {

                        // Adding an empty cell on any failure keeps the later cells aligned with
                        // their columns.
                        objTreeListRow.Cells.Add(new TreeListCell(null));
                    }

                }
                //So that Mail can be opened when the value is given in UniqueKey
                objTreeListRow.Tag = objTreeListRow.Cells[MessageClass.m_uniqueKey].Value;
                // If the unique key cell is missing, the out-of-range catches below skip this
                // call. The row is then returned without a Tag and without details being
                // requested.
                RaiseEventAddRowDetails(objTreeListRow);
            }
            catch (IndexOutOfRangeException objEx) { }//Page has Been Switched to Another Search Engine
            catch (ArgumentOutOfRangeException objEx) { }//Page has Been Switched to Another Search Engine
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "createTreeListRow", objExcep);
            }
            // The row comes back even when a later step failed, possibly with empty cells or no
            // Tag.
            return objTreeListRow;
        }

        private void RaiseEventAddRowDetails(object p_objTreeListRow)
        {
            try
            {
                TreeListRow objTreeListRow = (TreeListRow)p_objTreeListRow;
                // The RowDetails check keeps a row that already has details from being sent again.
                if (OnAddRowDetails != null && objTreeListRow.RowDetails == null) // Event Which Starts Showing Row Details When Row Added
                {
                    OnAddRowDetails(objTreeListRow);
                }
            }
            catch (Exception objEx)
            {
                SearchUserControl.LogError(CLASS_NAME, "RaiseEventAddRowDetails", objEx);
            }
        }

        /// <summary>
        /// Removes row at specified index in the binding data source.
        /// </summary>
        /// <param name="p_index">Row At Index</param>
        private void removeTreeListRowAt(int p_index)
        {
            try
            {
                // Out-of-range indexes, such as removing at the end of an empty grid, are ignored
                // silently; other failures are logged.
                Rows.RemoveAt(p_index);
            }
            catch (IndexOutOfRangeException objEx) { }//PAge has switched to other search engine
            catch (ArgumentOutOfRangeException objEx) { }//Page has Been Switched to Another Search Engine
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTreeListRow", objExcep);
            }

        }

        /// <summary>
        /// Event Handler Handles Scrolling of Tree List and Call Fill Data Acocording to Position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {

            try
            {
                int max_ScrollValue = this.VerticalScrollBar.Maximum;
                int difference = e.NewValue - e.OldValue;
                // A scroll that starts from 0 or below takes the else branch; any other start is
                // treated as paging movement.
                if (e.OldValue > 0)
                {
                    // While the table is still processing a request, the bar is pushed back to its
                    // old value and nothing is queued.
                    if ((m_objDataTableWithPaging as ProcessResultItem.ProcessResultItem).IsInProcess)
                    {
                        this.VerticalScrollBar.Value = e.OldValue;
                        return;
                    }

                    DataTableWithPaging.UpdatePosition position = DataTableWithPaging.UpdatePosition.End;
                    DataTableWithPaging.UpdateType updateType = DataTableWithPaging.UpdateType.SmallChange;

                    // A negative difference means upward movement, so it is made positive and the
                    // request targets the Start of the table.
                    if (difference < 0) // scrolled up
                    {
                        difference *= -1;
                        position = DataTableWithPaging.UpdatePosition.Start;
                    }
                    // Dragging the thumb or clicking the track asks for a VeryLargeChange; all
                    // other event types keep SmallChange.
                    if (e.Type == ScrollEventType.ThumbTrack || e.Type == ScrollEventType.LargeDecrement
                        || e.Type == ScrollEventType.LargeIncrement)
                    {
                        updateType = DataTableWithPaging.UpdateType.VeryLargeChange;
                    }

                    // With Maximum 300 the third is 100 (integer division). A request is sent when
                    // the jump exceeds 100, when moving up into 0..100, or when moving down into
                    // 200..300. Example: down from 150 to 210 differs by 60 but lands past 200, so
                    // End is requested; down from 50 to 80 meets none of these and falls to the
                    // checks below.
                    if (difference > (max_ScrollValue / 3) ||
                        (max_ScrollValue / 3 >= e.NewValue && ((0 <= e.NewValue) &&
                        (position == DataTableWithPaging.UpdatePosition.Start))) || (((max_ScrollValue / 3) * 2 <= e.NewValue) && (max_ScrollValue >= e.NewValue) && (DataTableWithPaging.UpdatePosition.End == position)))
                    {
                        RaiseEventUpdateDataTable(position, updateType);
                    }
                    else
                    {

                        // Outside those zones only reaching an end, or a First/Last event, sends a
                        // request. Ordinary movement in the middle sends nothing.
                        if (e.NewValue == max_ScrollValue || e.Type == ScrollEventType.Last)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.VeryLargeChange); // Scroll End
                        }
                        if (e.NewValue == 0 || e.Type == ScrollEventType.First)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.VeryLargeChange); // Scroll Begin
                        }
                    }
                }
                else
                {

                    // Here only events reporting HorizontalScroll orientation continue. A value of
                    // 0 asks for Start and one at Maximum asks for End, both as VeryLargeChange.
                    if (e.ScrollOrientation != ScrollOrientation.HorizontalScroll) return;
                    if (e.NewValue == 0)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.VeryLargeChange); // Scroll Begin
                    }
                    else if (e.NewValue == VerticalScrollBar.Maximum)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.VeryLargeChange); // Scroll End
                    }
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "VerticalScrollBar_Scroll", objExcep);
            }

        }

        /// <summary>
        /// MouseWheel Event of TreeListView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeListViewWithPaging_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // A negative delta is the wheel turned down and asks for End; a positive one asks
                // for Start; zero does nothing. Each event is a LargeChange, and none is queued
                // while the table is IsInProcess.
                int delta = e.Delta;

                if (delta < 0) // Scrolled Down
                {
                    if ((m_objDataTableWithPaging as ProcessResultItem.ProcessResultItem).IsInProcess == false)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.LargeChange);
                    }
                }
                if (delta > 0)//Scroll Up
                {
                    if ((m_objDataTableWithPaging as ProcessResultItem.ProcessResultItem).IsInProcess == false)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.LargeChange);
                    }
                }
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "TreeListViewWithPaging_MouseWheel", objExcep);
            }
        }
        
        /// <summary>
        /// Calls the DataTableUpdateEventArgs and Update Data Table With Paging.
        /// </summary>
        /// <param name="posit"></param>
        private void RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition f_updatePosition, DataTableWithPaging.UpdateType f_updateType)
        {
            try
            {
                // The request is queued on the thread pool so the UI thread returns at once.
                // UpdateDataTable then runs on a worker thread, and the insert and remove handlers
                // above marshal row events raised from it back with Invoke.
                Object objDataTableUpdateEventArgs = new DataTableWithPaging.DataTableUpdateEventArgs(f_updatePosition, f_updateType);
                ThreadPool.QueueUserWorkItem(new WaitCallback(m_objDataTableWithPaging.UpdateDataTable), objDataTableUpdateEventArgs);
            }
            catch (Exception objExcep)
            {
                SearchUserControl.LogError(CLASS_NAME, "RaiseEventUpdateDataTable", objExcep);
            }
        }

        #endregion
        
    }
}
