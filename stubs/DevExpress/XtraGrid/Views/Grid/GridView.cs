// Stand-in for the DevExpress GridView: shows the rows of its GridControl's DataSource, a column
// per public property made while it has none, keeps track of the focused row, writes edited cells
// back into the row objects, adds and deletes rows of a DataSource list, and saves and restores
// its layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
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
        private int newRowHandle = InvalidRowHandle;
        private bool filling;
        private BaseEdit activeEditor;
        private Form customization;

        public GridView()
        {
            OptionsBehavior.Changed = ApplyOptions;
            OptionsView.Changed = ApplyOptions;
        }

        public GridView(GridControl grid)
            : this()
        {
            GridControl = grid;
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>Raised before a cell's editor opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler ShowingEditor;

        public event EventHandler ShownEditor;

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public int RowCount => GridControl.Rows.Count;

        /// <summary>The visible index of the first row shown.</summary>
        public int TopRowIndex
        {
            get { return System.Math.Max(GridControl.FirstDisplayedScrollingRowIndex, 0); }
            set
            {
                if (value >= 0 && value < RowCount)
                    GridControl.FirstDisplayedScrollingRowIndex = value;
            }
        }

        /// <summary>The column of the focused cell.</summary>
        public GridColumn FocusedColumn => Columns.FirstOrDefault(c => c.Column == GridControl.CurrentCell?.OwningColumn);

        /// <summary>The open cell editor, or null.</summary>
        public BaseEdit ActiveEditor => GridControl.EditingControl == null ? null : activeEditor ?? (activeEditor = new CellEditor(this));

        protected override string ViewName => "GridView";

        public void MoveFirst()
        {
            FocusedRowHandle = GetVisibleRowHandle(0);
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            return row?.GetType().GetProperty(fieldName)?.GetValue(row);
        }

        /// <summary>Opens the focused cell's editor.</summary>
        public void ShowEditor()
        {
            GridControl.BeginEdit(true);
        }

        /// <summary>Adds a new row object to the DataSource list and focuses it; it stays the new row
        /// until UpdateCurrentRow or CancelUpdateCurrentRow.</summary>
        public virtual void AddNewRow()
        {
            if (!(GridControl.DataSource is IList list))
                return;
            list.Add(System.Activator.CreateInstance(RowType(list)));
            LoadRows();
            newRowHandle = list.Count - 1;
            FocusedRowHandle = newRowHandle;
        }

        public bool IsNewItemRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle == newRowHandle;
        }

        /// <summary>Ends the cell edit, keeping the value; the new row becomes a row like the others.</summary>
        public bool UpdateCurrentRow()
        {
            if (!GridControl.EndEdit())
                return false;
            newRowHandle = InvalidRowHandle;
            return true;
        }

        /// <summary>Ends the cell edit, dropping the value; a new row is taken out again.</summary>
        public void CancelUpdateCurrentRow()
        {
            GridControl.CancelEdit();
            GridControl.EndEdit();
            if (newRowHandle >= 0 && GridControl.DataSource is IList list)
            {
                list.RemoveAt(newRowHandle);
                newRowHandle = InvalidRowHandle;
                LoadRows();
            }
        }

        /// <summary>Takes the row out of the DataSource list.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (GridControl.DataSource is IList list && rowHandle >= 0 && rowHandle < list.Count)
            {
                list.RemoveAt(rowHandle);
                LoadRows();
            }
        }

        /// <summary>Opens a window listing the columns, where each can be shown or hidden.</summary>
        public void ShowCustomization()
        {
            DestroyCustomization();
            var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (GridColumn column in Columns)
                list.Items.Add(column.FieldName, column.Visible);
            list.ItemCheck += (sender, e) => Columns[e.Index].Visible = e.NewValue == CheckState.Checked;
            customization = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, Owner = GridControl.FindForm() };
            customization.Controls.Add(list);
            customization.Show();
        }

        public void DestroyCustomization()
        {
            customization?.Dispose();
            customization = null;
        }

        /// <summary>Writes the columns' visibility, width and order and the view options to the file.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            new XElement("Layout",
                new XAttribute("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow),
                new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel),
                new XAttribute("RowAutoHeight", OptionsView.RowAutoHeight),
                new XAttribute("ColumnAutoWidth", OptionsView.ColumnAutoWidth),
                Columns.Select(c => new XElement("Column",
                    new XAttribute("FieldName", c.FieldName),
                    new XAttribute("Visible", c.Visible),
                    new XAttribute("Width", c.Width),
                    new XAttribute("VisibleIndex", c.VisibleIndex)))).Save(xmlFile);
        }

        /// <summary>Reads back what SaveLayoutToXml wrote: the view's columns become the layout's, so a
        /// layout restored before the data is loaded holds; one saved while the view had no columns
        /// leaves them to the DataSource again.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            XElement layout = XElement.Load(xmlFile);
            OptionsView.ShowAutoFilterRow = (bool)layout.Attribute("ShowAutoFilterRow");
            OptionsView.ShowGroupPanel = (bool)layout.Attribute("ShowGroupPanel");
            OptionsView.RowAutoHeight = (bool)layout.Attribute("RowAutoHeight");
            OptionsView.ColumnAutoWidth = (bool)layout.Attribute("ColumnAutoWidth");
            GridControl.Columns.Clear();
            Columns.Clear();
            foreach (XElement element in layout.Elements("Column"))
            {
                string fieldName = (string)element.Attribute("FieldName");
                AddColumn(fieldName, RowType(GridControl.DataSource)?.GetProperty(fieldName)?.PropertyType);
            }
            LoadRows();
            foreach (XElement element in layout.Elements("Column"))
            {
                GridColumn column = Columns[(string)element.Attribute("FieldName")];
                column.Visible = (bool)element.Attribute("Visible");
                column.Width = (int)element.Attribute("Width");
                column.VisibleIndex = (int)element.Attribute("VisibleIndex");
            }
        }

        internal void OnShowingEditor(CancelEventArgs e)
        {
            ShowingEditor?.Invoke(this, e);
        }

        internal void OnShownEditor()
        {
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Writes an edited cell's value into its row object.</summary>
        internal void StoreCellValue(int rowIndex, int columnIndex)
        {
            if (filling || rowIndex < 0 || columnIndex < 0)
                return;
            DataGridViewRow gridRow = GridControl.Rows[rowIndex];
            object row = gridRow.Tag is int handle ? GetRow(handle) : null;
            PropertyInfo property = row?.GetType().GetProperty(GridControl.Columns[columnIndex].Name);
            if (property != null && property.CanWrite)
            {
                object value = gridRow.Cells[columnIndex].Value;
                System.Type type = System.Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(row, value == null || value is System.DBNull ? null : System.Convert.ChangeType(value, type));
            }
        }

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

        /// <summary>Rebuilds the rows from the DataSource, and the columns while the view has none, and
        /// focuses the first row.</summary>
        internal void LoadRows()
        {
            GridControl grid = GridControl;
            rows = (grid.DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            filling = true;
            grid.Rows.Clear();
            if (Columns.Count == 0)
            {
                foreach (PropertyInfo property in RowType(grid.DataSource)?.GetProperties(BindingFlags.Public | BindingFlags.Instance) ?? new PropertyInfo[0])
                {
                    if (!property.CanRead || property.GetIndexParameters().Length > 0)
                        continue;
                    AddColumn(property.Name, property.PropertyType);
                }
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

        private void AddColumn(string fieldName, System.Type valueType)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
            {
                Name = fieldName,
                HeaderText = fieldName,
                ValueType = valueType,
                SortMode = DataGridViewColumnSortMode.Programmatic
            };
            GridControl.Columns.Add(column);
            Columns.Add(new GridColumn(this, fieldName, column));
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
            GridControl.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            GridControl.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            GridControl.RowHeadersVisible = OptionsView.ShowIndicator;
            GridControl.SelectionMode = FocusRectStyle == DrawFocusRectStyle.RowFullFocus
                ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
        }
    }

    public class GridOptionsBehavior
    {
        private bool editable = true;

        internal System.Action Changed;

        public bool Editable
        {
            get { return editable; }
            set { editable = value; Changed?.Invoke(); }
        }
    }

    /// <summary>What the user may rearrange; the stand-in offers no column moving or grouping.</summary>
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowGroup { get; set; } = true;
    }

    /// <summary>The column header menu; the stand-in has none.</summary>
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }

    /// <summary>The open cell editor of a view: its ReadOnly setting goes to the grid's editing control.</summary>
    internal class CellEditor : TextEdit
    {
        private readonly GridView view;

        internal CellEditor(GridView view)
        {
            this.view = view;
        }

        internal override void ApplyProperties()
        {
            if (view?.GridControl.EditingControl is TextBoxBase box)
                box.ReadOnly = base.Properties.ReadOnly;
        }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>ShowIndicator shows the row headers; RowAutoHeight sizes rows to their cells;
    /// ColumnAutoWidth makes the columns fill the grid's width. The stand-in has no group panel or
    /// filter row.</summary>
    public class GridOptionsView
    {
        private bool rowAutoHeight;
        private bool columnAutoWidth;

        internal System.Action Changed;

        public bool RowAutoHeight
        {
            get { return rowAutoHeight; }
            set { rowAutoHeight = value; Changed?.Invoke(); }
        }

        public bool ColumnAutoWidth
        {
            get { return columnAutoWidth; }
            set { columnAutoWidth = value; Changed?.Invoke(); }
        }

        public GridBestFitMode BestFitMode { get; set; }

        public bool EnableAppearanceEvenRow { get; set; }

        public bool EnableAppearanceOddRow { get; set; }

        public bool ShowAutoFilterRow { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;
    }
}
