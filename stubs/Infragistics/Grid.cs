// Stand-in for the Infragistics UltraGrid control (built on a read-only, full-row-select WinForms DataGridView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum UltraGridAction { ExitEditMode }

    public class UltraGrid : Control
    {
        internal readonly GridView View = new GridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false
        };
        private object _dataSource;
        internal readonly List<UltraGridRow> RowList = new List<UltraGridRow>();

        public UltraGrid()
        {
            Rows = new RowsCollection(this);
            Controls.Add(View);
            View.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DoubleClickRow?.Invoke(this, EventArgs.Empty); };
        }

        /// <summary>An IList; one row per item, one column per public readable property of simple type of the
        /// list's item type (its indexer's type, or the first item's type when that is object).</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                RowList.Clear();
                View.Rows.Clear();
                View.Columns.Clear();
                var items = (value as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                if (items.Count == 0) return;
                var type = value.GetType().GetProperty("Item", new[] { typeof(int) })?.PropertyType;
                if (type == null || type == typeof(object)) type = items[0].GetType();
                var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)).ToArray();
                if (props.Length == 0) return; // no column, so no row (a DataGridView row needs a column)
                foreach (var p in props)
                    View.Columns.Add(new DataGridViewTextBoxColumn { Name = p.Name, HeaderText = p.Name, SortMode = DataGridViewColumnSortMode.NotSortable });
                foreach (var item in items)
                    RowList.Add(new UltraGridRow(this, View.Rows[View.Rows.Add(props.Select(p => p.GetValue(item, null)).ToArray())], item));
                View.ClearCurrent();
            }
        }

        private static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        public RowsCollection Rows { get; }

        /// <summary>The row of the current cell, or null.</summary>
        public UltraGridRow ActiveRow { get { return View.CurrentRow == null ? null : RowList[View.CurrentRow.Index]; } }

        public bool PerformAction(UltraGridAction action) { return View.EndEdit(); }

        /// <summary>Raised on a double click on a row (ActiveRow is then that row).</summary>
        public event EventHandler DoubleClickRow;
    }

    // Mono's DataGridView makes its first cell current when its handle and binding context are made: undone,
    // so that ActiveRow stays null until a row is clicked or a cell activated.
    internal class GridView : DataGridView
    {
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ClearCurrent(); }
        protected override void OnBindingContextChanged(EventArgs e) { base.OnBindingContextChanged(e); ClearCurrent(); }

        internal void ClearCurrent() { CurrentCell = null; ClearSelection(); }

        /// <summary>The part of the client area where cells show (below the headers, inside the scroll bars).</summary>
        internal Rectangle CellArea
        {
            get
            {
                int top = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
                int w = ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0);
                int h = ClientSize.Height - (HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0);
                return new Rectangle(0, top, w, h - top);
            }
        }
    }

    public class RowsCollection
    {
        private readonly UltraGrid _grid;
        internal RowsCollection(UltraGrid grid) { _grid = grid; }

        public int Count { get { return _grid.RowList.Count; } }
        public UltraGridRow this[int index] { get { return _grid.RowList[index]; } }
    }

    public class UltraGridRow
    {
        private readonly UltraGrid _grid;
        private readonly DataGridViewRow _row;
        internal UltraGridRow(UltraGrid grid, DataGridViewRow row, object listObject) { _grid = grid; _row = row; ListObject = listObject; }

        public int Index { get { return _row.Index; } }
        public object ListObject { get; }
        public CellsCollection Cells { get { return new CellsCollection(_grid, _row); } }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGrid _grid;
        private readonly DataGridViewRow _row;
        internal CellsCollection(UltraGrid grid, DataGridViewRow row) { _grid = grid; _row = row; }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (DataGridViewCell c in _row.Cells) yield return new UltraGridCell(_grid, c);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraGridCell
    {
        private readonly UltraGrid _grid;
        private readonly DataGridViewCell _cell;
        internal UltraGridCell(UltraGrid grid, DataGridViewCell cell) { _grid = grid; _cell = cell; }

        public UltraGridColumn Column { get { return new UltraGridColumn(_cell.OwningColumn); } }
        public object Value { get { return _cell.Value; } }
        public int Width { get { return _cell.OwningColumn.Width; } }
        public int Height { get { return _cell.OwningRow.Height; } }

        /// <summary>Makes the cell current (its row selected) and scrolls it into view.</summary>
        public bool Activate()
        {
            _grid.View.CurrentCell = _cell;
            return _grid.View.CurrentCell == _cell;
        }

        /// <summary>The cell's displayed rectangle in the grid's client coordinates, or null when off screen.</summary>
        public UIElement GetUIElement()
        {
            var v = _grid.View;
            var r = Rectangle.Intersect(v.GetCellDisplayRectangle(_cell.ColumnIndex, _cell.RowIndex, false), v.CellArea);
            if (r.Width <= 0 || r.Height <= 0 || !v.Visible) return null;
            return new UIElement(_grid, new Rectangle(_grid.PointToClient(v.PointToScreen(r.Location)), r.Size));
        }
    }

    public class UltraGridColumn
    {
        private readonly DataGridViewColumn _column;
        internal UltraGridColumn(DataGridViewColumn column) { _column = column; }

        public string Key { get { return _column.Name; } }
        public bool Hidden { get { return !_column.Visible; } }
    }
}
