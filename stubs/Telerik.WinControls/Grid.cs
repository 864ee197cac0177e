// Stand-in for Telerik's grid (RadGridView, its MasterTemplate, columns, row infos and cell-click event), see
// README.md. RadGridView is a DataGridView: the columns are generated from the bound objects' property names, and
// the grid's own members that differ in shape from DataGridView's (DataSource, Columns, CurrentRow, CellClick,
// SelectionMode) are given here with the shapes the App uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode
    {
        None,
        Fill
    }

    public enum GridViewSelectionMode
    {
        FullRowSelect,
        None
    }

    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);

    public class GridViewCellEventArgs : EventArgs
    {
        internal GridViewCellEventArgs(GridViewRowInfo row)
        {
            Row = row;
        }

        public GridViewRowInfo Row { get; }
    }

    // A row of the grid; Cells["Name"].Value reads a cell by column name.
    public class GridViewRowInfo
    {
        private readonly DataGridViewRow _row;

        internal GridViewRowInfo(DataGridViewRow row)
        {
            _row = row;
        }

        public DataGridViewCellCollection Cells
        {
            get { return _row == null ? null : _row.Cells; }
        }

        internal static GridViewRowInfo For(DataGridViewRow row)
        {
            if (row == null)
            {
                return null;
            }

            if (row.IsNewRow)
            {
                return new GridViewNewRowInfo(row);
            }

            return new GridViewRowInfo(row);
        }
    }

    // The empty row at the end for adding a row (only when adding is allowed).
    public class GridViewNewRowInfo : GridViewRowInfo
    {
        internal GridViewNewRowInfo(DataGridViewRow row) : base(row)
        {
        }
    }

    // The column header row; a click on a header reports this row.
    public class GridViewTableHeaderRowInfo : GridViewRowInfo
    {
        internal GridViewTableHeaderRowInfo() : base(null)
        {
        }
    }

    // A group header row. The grid does not group, so no click reports one.
    public class GridViewGroupRowInfo : GridViewRowInfo
    {
        internal GridViewGroupRowInfo() : base(null)
        {
        }
    }

    public class GridViewDataColumn
    {
        private readonly DataGridViewColumn _column;

        internal GridViewDataColumn(DataGridViewColumn column)
        {
            _column = column;
        }

        // When the columns fill the grid, widths are shares of the grid's width.
        public int Width
        {
            get { return _column.Width; }
            set
            {
                if (_column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                {
                    _column.FillWeight = value;
                }
                else
                {
                    _column.Width = value;
                }
            }
        }

        // Makes the column as wide as its widest cell or header (when the columns fill the grid, that width
        // is its share).
        public void BestFit()
        {
            int width = _column.HeaderCell.PreferredSize.Width;
            foreach (DataGridViewRow row in _column.DataGridView.Rows)
            {
                width = Math.Max(width, row.Cells[_column.Index].PreferredSize.Width);
            }

            Width = width;
        }
    }

    public class GridViewColumnCollection
    {
        private readonly DataGridView _grid;

        internal GridViewColumnCollection(DataGridView grid)
        {
            _grid = grid;
        }

        // The column with this name (for generated columns, the property name), or null.
        public GridViewDataColumn this[string name]
        {
            get
            {
                DataGridViewColumn column = _grid.Columns[name];
                return column == null ? null : new GridViewDataColumn(column);
            }
        }
    }

    // The grid's single view; it has no settings of its own.
    public class TableViewDefinition
    {
    }

    // The grid's template, holding the settings for its rows and columns.
    public class GridViewTemplate : ISupportInitialize
    {
        private readonly DataGridView _grid;
        private bool _enableAlternatingRowColor;

        internal GridViewTemplate(DataGridView grid)
        {
            _grid = grid;
        }

        public bool AllowAddNewRow
        {
            get { return _grid.AllowUserToAddRows; }
            set { _grid.AllowUserToAddRows = value; }
        }

        public bool AllowDeleteRow
        {
            get { return _grid.AllowUserToDeleteRows; }
            set { _grid.AllowUserToDeleteRows = value; }
        }

        public bool AllowEditRow
        {
            get { return !_grid.ReadOnly; }
            set { _grid.ReadOnly = !value; }
        }

        // DataGridView has no cell or header menus, column chooser, grouping, row dragging or filter row,
        // so these settings are kept as given and change nothing.
        public bool AllowCellContextMenu { get; set; }

        public bool AllowColumnChooser { get; set; }

        public bool AllowColumnHeaderContextMenu { get; set; }

        public bool AllowDragToGroup { get; set; }

        public bool AllowRowReorder { get; set; }

        public bool EnableFiltering { get; set; }

        public bool ShowFilteringRow { get; set; }

        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get
            {
                return _grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill
                    ? GridViewAutoSizeColumnsMode.Fill
                    : GridViewAutoSizeColumnsMode.None;
            }
            set
            {
                _grid.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill
                    ? DataGridViewAutoSizeColumnsMode.Fill
                    : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        // Every other row gets a light background.
        public bool EnableAlternatingRowColor
        {
            get { return _enableAlternatingRowColor; }
            set
            {
                _enableAlternatingRowColor = value;
                _grid.AlternatingRowsDefaultCellStyle.BackColor = value ? Color.FromArgb(241, 245, 250) : Color.Empty;
            }
        }

        public TableViewDefinition ViewDefinition { get; set; }

        // Nothing waits for EndInit: every setting takes effect when it is made.
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class RadGridView : DataGridView
    {
        private static readonly Color HotTrackColor = Color.FromArgb(220, 232, 250);
        private GridViewSelectionMode _selectionMode;

        public RadGridView()
        {
            Columns = new GridViewColumnCollection(this);
            MasterTemplate = new GridViewTemplate(this);
            RootElement = new RootRadElement(this);
            SelectionMode = GridViewSelectionMode.FullRowSelect;
        }

        public new GridViewColumnCollection Columns { get; }

        public GridViewTemplate MasterTemplate { get; }

        public RootRadElement RootElement { get; }

        // DataGridView binds only lists and list sources, so any other sequence (a LINQ query, say) is read once
        // into a list of its element type. When that type is object, the type of the items is used, so the
        // columns are still the property names of the objects.
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                // Columns are made only once the grid has a binding context, which it otherwise gets from a form.
                if (BindingContext == null)
                {
                    BindingContext = new BindingContext();
                }

                base.DataSource = ToList(value);
            }
        }

        public new GridViewRowInfo CurrentRow
        {
            get { return GridViewRowInfo.For(base.CurrentRow); }
        }

        // Raised when a cell or a column header is clicked.
        public new event GridViewCellEventHandler CellClick;

        // A click selects the whole row; with None no row is ever shown selected (the current row still moves).
        public new GridViewSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                _selectionMode = value;
                base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                if (value == GridViewSelectionMode.None)
                {
                    ClearSelection();
                }
            }
        }

        // Highlights the row under the mouse.
        public bool EnableHotTracking { get; set; }

        // There is no group panel; the setting is kept as given.
        public bool ShowGroupPanel { get; set; }

        // Rows grow to fit their text.
        public bool AutoSizeRows
        {
            get { return AutoSizeRowsMode != DataGridViewAutoSizeRowsMode.None; }
            set { AutoSizeRowsMode = value ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None; }
        }

        // DataGridView shows its own scroll bars when the rows or columns do not fit; the setting is kept as given.
        public bool AutoScroll { get; set; }

        // A click on a row's cell or row header reports that row.
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex >= 0)
            {
                CellClick?.Invoke(this, new GridViewCellEventArgs(GridViewRowInfo.For(Rows[e.RowIndex])));
            }
        }

        // A click on a column header reports the header row. Mono raises no cell click for it, so it is
        // taken from the header click, which WinForms raises everywhere.
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            CellClick?.Invoke(this, new GridViewCellEventArgs(new GridViewTableHeaderRowInfo()));
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (_selectionMode == GridViewSelectionMode.None && SelectedRows.Count + SelectedCells.Count > 0)
            {
                ClearSelection();
                return;
            }

            base.OnSelectionChanged(e);
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            if (EnableHotTracking && e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                Rows[e.RowIndex].DefaultCellStyle.BackColor = HotTrackColor;
            }
        }

        protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseLeave(e);
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
            }
        }

        private static object ToList(object source)
        {
            IEnumerable sequence = source as IEnumerable;
            if (source == null || source is IList || source is IListSource || sequence == null)
            {
                return source;
            }

            List<object> items = sequence.Cast<object>().ToList();
            Type itemType = ElementType(source.GetType());
            if (itemType == typeof(object) && items.Count > 0 && items[0] != null)
            {
                Type first = items[0].GetType();
                if (items.All(i => i != null && i.GetType() == first))
                {
                    itemType = first;
                }
            }

            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (object item in items)
            {
                list.Add(item);
            }

            return list;
        }

        // The T of the first IEnumerable<T> the type is or implements, or object.
        private static Type ElementType(Type type)
        {
            IEnumerable<Type> candidates = new[] { type }.Concat(type.GetInterfaces());
            foreach (Type candidate in candidates)
            {
                if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    return candidate.GetGenericArguments()[0];
                }
            }

            return typeof(object);
        }
    }
}
