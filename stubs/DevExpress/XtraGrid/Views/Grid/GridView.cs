// Stand-in for the DevExpress GridView: shows the rows of its GridControl's DataSource, a column
// per public property, and keeps track of the focused row.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        Default,
        RowFullFocus
    }

    public enum GridBestFitMode
    {
        Full
    }

    /// <summary>
    /// A row handle is the row's index in the data source; a visible index is its place on screen,
    /// after sorting. A negative handle is no row.
    /// </summary>
    public class GridView : BaseView, ISupportInitialize
    {
        private const int InvalidRowHandle = int.MinValue;
        private List<object> rows = new List<object>();
        private int focusedRowHandle = InvalidRowHandle;
        private bool filling;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                DataGridViewRow row = GridControl.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag is int handle && handle == value);
                GridControl.CurrentCell = row?.Cells[0];
                CheckFocusedRow();
            }
        }

        public int GetVisibleRowHandle(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < GridControl.Rows.Count ? (int)GridControl.Rows[visibleIndex].Tag : InvalidRowHandle;
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        /// <summary>Sizes each column to its header and cells.</summary>
        public void BestFitColumns()
        {
            GridControl.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            ApplyOptions();
        }

        /// <summary>Rebuilds the columns and rows from the DataSource and focuses the first row.</summary>
        internal void LoadRows()
        {
            GridControl grid = GridControl;
            rows = (grid.DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            filling = true;
            grid.Rows.Clear();
            grid.Columns.Clear();
            Columns.Clear();
            foreach (PropertyInfo property in RowType(grid.DataSource)?.GetProperties(BindingFlags.Public | BindingFlags.Instance) ?? new PropertyInfo[0])
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    Name = property.Name,
                    HeaderText = property.Name,
                    ValueType = property.PropertyType,
                    SortMode = DataGridViewColumnSortMode.Programmatic
                };
                grid.Columns.Add(column);
                Columns.Add(new GridColumn(this, property.Name, column));
            }
            for (int handle = 0; handle < rows.Count && Columns.Count > 0; handle++)
            {
                object row = rows[handle];
                int index = grid.Rows.Add(grid.Columns.Cast<DataGridViewColumn>().Select(c => row.GetType().GetProperty(c.Name)?.GetValue(row)).ToArray());
                grid.Rows[index].Tag = handle;
            }
            filling = false;
            ApplyOptions();
            FocusedRowHandle = GetVisibleRowHandle(0);
        }

        /// <summary>Puts the rows in descending order of the column's values; the focused row stays focused.</summary>
        internal void SortDescending(DataGridViewColumn column)
        {
            DataGridViewRow[] sorted = GridControl.Rows.Cast<DataGridViewRow>()
                .OrderByDescending(r => r.Cells[column.Index].Value, Comparer<object>.Default).ToArray();
            int focused = focusedRowHandle;
            filling = true;
            GridControl.Rows.Clear();
            GridControl.Rows.AddRange(sorted);
            filling = false;
            column.HeaderCell.SortGlyphDirection = SortOrder.Descending;
            FocusedRowHandle = focused;
        }

        /// <summary>Raises FocusedRowChanged when the grid's current row is another data row.</summary>
        internal void CheckFocusedRow()
        {
            DataGridViewCell cell = GridControl.CurrentCell;
            int handle = cell != null && GridControl.Rows[cell.RowIndex].Tag is int tag ? tag : InvalidRowHandle;
            if (filling || handle == focusedRowHandle)
                return;
            focusedRowHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
        }

        private static System.Type RowType(object dataSource)
        {
            System.Type enumerable = dataSource?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        private void ApplyOptions()
        {
            if (GridControl == null)
                return;
            GridControl.ReadOnly = !OptionsBehavior.Editable;
            GridControl.RowHeadersVisible = OptionsView.ShowIndicator;
            GridControl.SelectionMode = FocusRectStyle == DrawFocusRectStyle.RowFullFocus
                ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
        }
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>ShowIndicator shows the row headers; the stand-in has no group panel or filter row.</summary>
    public class GridOptionsView
    {
        public GridBestFitMode BestFitMode { get; set; }

        public bool EnableAppearanceEvenRow { get; set; }

        public bool EnableAppearanceOddRow { get; set; }

        public bool ShowAutoFilterRow { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;
    }
}
