// Stand-in for ComponentOne C1.C1Preview RenderTable with its cells, rows, columns and column
// groups: the table grows on access to a cell, row or column; inserting or deleting a row or
// column shifts the cells after it.
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1Preview
{
    public class TableCell
    {
        public Style Style { get; private set; } = new Style();
        public Style CellStyle { get; private set; } = new Style();
        public int SpanCols { get; set; } = 1;
        public int SpanRows { get; set; } = 1;
        public string Text { get; set; }
        public Image Image { get; set; }
        public RenderObject RenderObject { get; set; }
        public object Tag { get; set; }
        public Rectangle Bounds { get; set; }

        internal TableCell Clone()
        {
            var c = (TableCell)MemberwiseClone();
            c.Style = Style.Clone(); c.CellStyle = CellStyle.Clone();
            c.RenderObject = RenderObject?.Clone();
            return c;
        }
    }

    public class TableVector
    {
        public Unit Width { get; set; } = Unit.Auto;
        public Unit Height { get; set; } = Unit.Auto;
        public Style Style { get; private set; } = new Style();
        public Style CellStyle { get; private set; } = new Style();
        public PageBreakBehaviorEnum PageBreakBehavior { get; set; }
        public bool Visible { get; set; } = true;

        internal virtual TableVector Clone()
        {
            var v = (TableVector)MemberwiseClone();
            v.Style = Style.Clone(); v.CellStyle = CellStyle.Clone();
            return v;
        }
    }

    /// <summary>A row; it keeps its cells by column index.</summary>
    public class TableRow : TableVector
    {
        internal List<TableCell> Cells = new List<TableCell>();

        public TableCell this[int col]
        {
            get
            {
                while (Cells.Count <= col) Cells.Add(null);
                return Cells[col] ?? (Cells[col] = new TableCell());
            }
        }

        internal override TableVector Clone()
        {
            var r = (TableRow)base.Clone();
            r.Cells = r.Cells.ConvertAll(c => c?.Clone());
            return r;
        }
    }

    public class TableVectorCollection
    {
        private readonly RenderTable _table;
        private readonly bool _rows;
        internal List<TableVector> List = new List<TableVector>();

        internal TableVectorCollection(RenderTable table, bool rows) { _table = table; _rows = rows; }

        public int Count
        {
            get => List.Count;
            set { while (List.Count < value) List.Add(New()); while (List.Count > value) Delete(List.Count - 1); }
        }

        public TableVector this[int index] { get { if (index >= Count) Count = index + 1; return List[index]; } }

        public void Insert(int index)
        {
            if (index > Count) Count = index;
            List.Insert(index, New());
            if (!_rows)
                foreach (TableRow r in _table.Rows.List)
                    if (r.Cells.Count > index) r.Cells.Insert(index, null);
        }

        public void Delete(int index)
        {
            List.RemoveAt(index);
            if (!_rows)
                foreach (TableRow r in _table.Rows.List)
                    if (r.Cells.Count > index) r.Cells.RemoveAt(index);
        }

        private TableVector New() => _rows ? new TableRow() : new TableVector();

        internal void CopyFrom(TableVectorCollection other) { List = other.List.ConvertAll(v => v.Clone()); }
    }

    public class TableRowCollection : TableVectorCollection
    {
        internal TableRowCollection(RenderTable table) : base(table, true) { }
        public new TableRow this[int index] => (TableRow)base[index];
    }

    public class TableColCollection : TableVectorCollection
    {
        internal TableColCollection(RenderTable table) : base(table, false) { }
    }

    public class TableCellCollection
    {
        private readonly RenderTable _table;
        internal TableCellCollection(RenderTable table) { _table = table; }

        public TableCell this[int row, int col]
        {
            get
            {
                if (col >= _table.Cols.Count) _table.Cols.Count = col + 1;
                return _table.Rows[row][col];
            }
        }
    }

    public class TableVectorGroup
    {
        public Style CellStyle { get; } = new Style();
    }

    /// <summary>
    /// A group is found only by its exact start and count, so [0,2] and [0,3] are separate groups.
    /// The layout in Layout.cs never reads a group's CellStyle, nor the columns' Style and
    /// CellStyle, whereas C1 applies group and column styles to the cells they cover.
    /// </summary>
    public class TableVectorGroupCollection
    {
        private readonly Dictionary<(int, int), TableVectorGroup> _groups = new Dictionary<(int, int), TableVectorGroup>();

        public TableVectorGroup this[int start, int count]
        {
            get
            {
                if (!_groups.TryGetValue((start, count), out var g)) _groups[(start, count)] = g = new TableVectorGroup();
                return g;
            }
        }
    }

    public class RenderTable : RenderObject
    {
        public RenderTable() : this(0, 0) { }
        public RenderTable(C1PrintDocument document) : this(0, 0) { }

        public RenderTable(int rows, int cols)
        {
            Cells = new TableCellCollection(this);
            Rows = new TableRowCollection(this) { Count = rows };
            Cols = new TableColCollection(this) { Count = cols };
        }

        public TableCellCollection Cells { get; private set; }
        public TableRowCollection Rows { get; private set; }
        public TableColCollection Cols { get; private set; }
        public TableVectorGroupCollection ColGroups { get; } = new TableVectorGroupCollection();
        public Style CellStyle { get; private set; } = new Style();
        public TableSizingModeEnum RowSizingMode { get; set; }
        /// <summary>
        /// RowSizingMode and RowsSplitBehavior are only stored: the layout never reads them, and
        /// rows are never split across pages.
        /// </summary>
        public SplitBehaviorEnum RowsSplitBehavior { get; set; }

        protected override void CloneParts()
        {
            var rows = Rows; var cols = Cols;
            Cells = new TableCellCollection(this);
            Rows = new TableRowCollection(this); Rows.CopyFrom(rows);
            Cols = new TableColCollection(this); Cols.CopyFrom(cols);
            CellStyle = CellStyle.Clone();
        }
    }
}
