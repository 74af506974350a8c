// Stand-in for CG.Controls.Grid, a commercial WinForms tree-list grid that is not served: only the
// types and members SelriVel's TreeListViewWithPaging and TreeListViewForResults use, on WinForms'
// DataGridView (rows with a details area under the cells, a check-box column, hit test, scroll bar,
// selection events). No tree: the examiner runs it with TreeMode off.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CG.Controls.Grid.Cells;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Events;
using CG.Controls.Grid.Kernel;
using CG.Controls.Grid.Render;

namespace CG.Controls.Grid
{
    public enum ColumnAdjustMode { None, FitSmooth }
    public enum SelectionType { Cell, CompleteRow }
    public enum GridLines { None, Horizontal }

    public class TreeListView : DataGridView
    {
        private readonly TreeListRowCollection m_objRows;
        private GridLines m_GridLines;

        public TreeListView()
        {
            m_objRows = new TreeListRowCollection(this);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            BackgroundColor = SystemColors.Window;
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
        }

        public event RowDetailsPaintEventHandler RowDetailsPaint;
        public event BeforeRowAddEventHandler BeforeRowAdd;
        public event AfterSelectionChangeEventHandler AfterSelectionChange;

        public bool ShowSelectionBorder { get; set; }
        public bool ShowHeaderSelection { get; set; }
        public bool AllowSort { get; set; }
        public bool TreeMode { get; set; }
        public Office2007TreeListRenderer Renderer { get; set; }

        public bool ShowRowHeaders
        {
            get { return RowHeadersVisible; }
            set { RowHeadersVisible = value; }
        }

        public ColumnAdjustMode ColumnAdjustMode
        {
            get { return AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? ColumnAdjustMode.FitSmooth : ColumnAdjustMode.None; }
            set { AutoSizeColumnsMode = value == ColumnAdjustMode.FitSmooth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }

        public SelectionType SelectionType
        {
            get { return SelectionMode == DataGridViewSelectionMode.FullRowSelect ? SelectionType.CompleteRow : SelectionType.Cell; }
            set { SelectionMode = value == SelectionType.CompleteRow ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
        }

        public Color GridLineColorHorizontal
        {
            get { return GridColor; }
            set { GridColor = value; }
        }

        public GridLines GridLines
        {
            get { return m_GridLines; }
            set
            {
                m_GridLines = value;
                CellBorderStyle = value == GridLines.Horizontal ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.None;
            }
        }

        public new ScrollBar VerticalScrollBar
        {
            get { return base.VerticalScrollBar; }
        }

        public new TreeListRowCollection Rows
        {
            get { return m_objRows; }
        }

        public TreeListRow CreateRow()
        {
            return new TreeListRow(this);
        }

        public new TreeListViewHitInfo HitTest(int x, int y)
        {
            return new TreeListViewHitInfo(base.HitTest(x, y).RowIndex);
        }

        public void RefreshGrouping()
        {
            Invalidate();
        }

        internal bool OnBeforeRowAdd(TreeListRow p_objRow)
        {
            RowCancelEventArgs e = new RowCancelEventArgs(p_objRow);
            if (BeforeRowAdd != null) BeforeRowAdd(this, e);
            return !e.Cancel;
        }

        private void RaiseAfterSelectionChange(TreeListRow p_objRow)
        {
            if (AfterSelectionChange != null) AfterSelectionChange(this, new TreeListElementEventArgs(p_objRow));
        }

        /// <summary>The details area is the bottom RowDetails.Height pixels of the row.</summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            TreeListRow objRow = base.Rows[e.RowIndex] as TreeListRow;
            if (objRow != null && objRow.RowDetails != null && objRow.RowDetails.Height > 0 && RowDetailsPaint != null)
            {
                int intHeight = objRow.RowDetails.Height;
                Rectangle rcDetails = new Rectangle(e.RowBounds.X, e.RowBounds.Bottom - intHeight, e.RowBounds.Width, intHeight);
                RowDetailsPaint(this, new RowDetailsEventArgs(objRow, rcDetails, e.Graphics));
            }
        }

        protected override void OnSelectionChanged(System.EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedRows.Count > 0 && SelectedRows[0] is TreeListRow)
            {
                RaiseAfterSelectionChange((TreeListRow)SelectedRows[0]);
            }
        }

        /// <summary>A click on a check box turns it over and tells it as a selection change of its row.</summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && base.Rows[e.RowIndex].Cells[e.ColumnIndex] is CheckBoxCell)
            {
                DataGridViewCell objCell = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
                objCell.Value = !true.Equals(objCell.Value);
                RaiseAfterSelectionChange(base.Rows[e.RowIndex] as TreeListRow);
            }
        }
    }

    /// <summary>The rows of a TreeListView, as TreeListRow.</summary>
    public class TreeListRowCollection : IEnumerable
    {
        private readonly TreeListView m_objView;

        internal TreeListRowCollection(TreeListView p_objView)
        {
            m_objView = p_objView;
        }

        private DataGridViewRowCollection Base
        {
            get { return ((DataGridView)m_objView).Rows; }
        }

        public int Count
        {
            get { return Base.Count; }
        }

        public TreeListRow this[int index]
        {
            get { return (TreeListRow)Base[index]; }
        }

        public void Insert(int index, TreeListRow row)
        {
            if (m_objView.OnBeforeRowAdd(row))
            {
                bool blnSelected = row.IsSelected;
                Base.Insert(index, row);
                if (blnSelected) row.Selected = true;
                row.UpdateHeight();
            }
        }

        public void RemoveAt(int index)
        {
            Base.RemoveAt(index);
        }

        public void Clear()
        {
            Base.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)Base).GetEnumerator();
        }
    }
}

namespace CG.Controls.Grid.Kernel
{
    public class TreeListViewHitInfo
    {
        public TreeListViewHitInfo(int p_intRowIndex)
        {
            RowIndex = p_intRowIndex;
        }

        public int RowIndex { get; private set; }
    }
}

namespace CG.Controls.Grid.Events
{
    public class RowEventArgs : System.EventArgs
    {
        public RowEventArgs(TreeListRow p_objRow)
        {
            Row = p_objRow;
        }

        public TreeListRow Row { get; private set; }
    }

    public class RowCancelEventArgs : RowEventArgs
    {
        public RowCancelEventArgs(TreeListRow p_objRow) : base(p_objRow) { }

        public bool Cancel { get; set; }
    }

    public class RowDetailsEventArgs : RowEventArgs
    {
        public RowDetailsEventArgs(TreeListRow p_objRow, Rectangle p_rcBounds, Graphics p_objGraphics) : base(p_objRow)
        {
            Bounds = p_rcBounds;
            Graphics = p_objGraphics;
        }

        public Rectangle Bounds { get; private set; }
        public Graphics Graphics { get; private set; }
    }

    public class TreeListElementEventArgs : System.EventArgs
    {
        public TreeListElementEventArgs(TreeListElement p_objElement)
        {
            RelatedElement = p_objElement;
        }

        public TreeListElement RelatedElement { get; private set; }
    }

    public delegate void RowDetailsPaintEventHandler(object sender, RowDetailsEventArgs e);
    public delegate void BeforeRowAddEventHandler(object sender, RowCancelEventArgs e);
    public delegate void AfterSelectionChangeEventHandler(object sender, TreeListElementEventArgs e);
}
