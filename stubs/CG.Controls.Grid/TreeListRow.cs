// Stand-in for CG.Controls.Grid (see TreeListView.cs): rows, row details, columns and cells on
// DataGridView's, and the small helpers the grid's users call.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CG.Controls.Grid.Cells;

namespace CG.Controls.Grid.Data
{
    /// <summary>A row of a TreeListView (the only element kind the examiner uses).</summary>
    public abstract class TreeListElement : DataGridViewRow
    {
        private bool m_blnSelected;

        public TreeListView TreeListView { get; internal set; }

        public Rectangle Bounds
        {
            get { return DataGridView != null && Index >= 0 ? DataGridView.GetRowDisplayRectangle(Index, false) : Rectangle.Empty; }
        }

        public bool IsSelected
        {
            get { return DataGridView != null && Index >= 0 ? Selected : m_blnSelected; }
            set
            {
                if (DataGridView != null && Index >= 0) Selected = value;
                else m_blnSelected = value;
            }
        }
    }

    public class TreeListRow : TreeListElement
    {
        private TreeListRowDetails m_objRowDetails;
        private readonly TreeListCellCollection m_objCells;

        public TreeListRow()
        {
            m_objCells = new TreeListCellCollection(this);
        }

        internal TreeListRow(TreeListView p_objView) : this()
        {
            TreeListView = p_objView;
        }

        public bool IsExpanded { get; set; }

        public new TreeListCellCollection Cells
        {
            get { return m_objCells; }
        }

        public TreeListRowDetails RowDetails
        {
            get { return m_objRowDetails; }
            set
            {
                m_objRowDetails = value;
                if (value != null) value.m_objRow = this;
                UpdateHeight();
            }
        }

        /// <summary>The row is as tall as the grid's rows plus its details area.</summary>
        internal void UpdateHeight()
        {
            if (TreeListView == null) return;
            int intHeight = TreeListView.RowTemplate.Height + (m_objRowDetails != null ? m_objRowDetails.Height : 0);
            if (Height != intHeight) Height = intHeight;
        }

        /// <summary>The state of the check box in the first cell ("Checked"/"Unchecked"), else the first value.</summary>
        public override string ToString()
        {
            if (base.Cells.Count == 0) return base.ToString();
            if (base.Cells[0] is CheckBoxCell) return true.Equals(base.Cells[0].Value) ? CheckState.Checked.ToString() : CheckState.Unchecked.ToString();
            return System.Convert.ToString(base.Cells[0].Value);
        }
    }

    /// <summary>The cells of a row, also by column name.</summary>
    public class TreeListCellCollection
    {
        private readonly TreeListRow m_objRow;

        internal TreeListCellCollection(TreeListRow p_objRow)
        {
            m_objRow = p_objRow;
        }

        private DataGridViewCellCollection Base
        {
            get { return ((DataGridViewRow)m_objRow).Cells; }
        }

        public int Count
        {
            get { return Base.Count; }
        }

        public void Add(DataGridViewCell cell)
        {
            Base.Add(cell);
        }

        public DataGridViewCell this[int index]
        {
            get { return Base[index]; }
        }

        public DataGridViewCell this[string columnName]
        {
            get { return Base[m_objRow.TreeListView.Columns[columnName].Index]; }
        }
    }

    /// <summary>The area under a row's cells, painted by the grid's RowDetailsPaint handlers.</summary>
    public class TreeListRowDetails
    {
        private readonly Hashtable m_Data = new Hashtable();
        private int m_intHeight;
        internal TreeListRow m_objRow;

        public Hashtable Data
        {
            get { return m_Data; }
        }

        public bool IsExpanded { get; set; }
        public int ExpansionIndicatorHeight { get; set; }

        public int Height
        {
            get { return m_intHeight; }
            set
            {
                m_intHeight = value;
                if (m_objRow != null) m_objRow.UpdateHeight();
            }
        }
    }

    public class TreeListColumn : DataGridViewColumn
    {
        public TreeListColumn() : base(new TreeListCell())
        {
            SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        public string Text
        {
            get { return HeaderText; }
            set { HeaderText = value; }
        }

        public bool WordWrap
        {
            get { return DefaultCellStyle.WrapMode == DataGridViewTriState.True; }
            set { DefaultCellStyle.WrapMode = value ? DataGridViewTriState.True : DataGridViewTriState.False; }
        }

        public bool AllowEdit
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }
    }
}

namespace CG.Controls.Grid.Columns
{
    public class TreeListCheckBoxColumn : Data.TreeListColumn
    {
        public TreeListCheckBoxColumn()
        {
            CellTemplate = new CheckBoxCell();
        }

        public Filter.CheckBoxColumnFilter Filter { get; set; }

        public StringAlignment AlignCellHorizontal
        {
            set { DefaultCellStyle.Alignment = value == StringAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft; }
        }

        public StringAlignment AlignHeaderHorizontal
        {
            set { HeaderCell.Style.Alignment = value == StringAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft; }
        }

        public bool AllowResize
        {
            get { return Resizable != DataGridViewTriState.False; }
            set { Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False; }
        }
    }
}

namespace CG.Controls.Grid.Cells
{
    public class TreeListCell : DataGridViewTextBoxCell
    {
        public TreeListCell() { }

        public TreeListCell(object p_objValue)
        {
            Value = p_objValue;
        }
    }

    public class CheckBoxCell : DataGridViewCheckBoxCell
    {
        public CheckBoxCell() { }

        public CheckBoxCell(CheckState p_State)
        {
            Value = p_State == CheckState.Checked;
        }
    }
}

namespace CG.Controls.Grid.Filter
{
    public enum EnFiltermode { None, Fixed }

    public class CheckBoxColumnFilter
    {
        public CheckBoxColumnFilter(TreeListView p_objView) { }

        public bool HasUI { get; set; }
        public EnFiltermode FilterMode { get; set; }
    }
}

namespace CG.Controls.Grid.Render
{
    public class Office2007TreeListRenderer
    {
    }
}

namespace CG.Controls.Grid.Util
{
    public static class GraphicUtil
    {
        /// <summary>The rectangle narrowed by p_intMargin on each side, above the bottom line.</summary>
        public static Rectangle GetRectangle(Rectangle p_rcBounds, int p_intMargin)
        {
            return new Rectangle(p_rcBounds.X + p_intMargin, p_rcBounds.Y, p_rcBounds.Width - 2 * p_intMargin, p_rcBounds.Height - 1);
        }
    }
}
