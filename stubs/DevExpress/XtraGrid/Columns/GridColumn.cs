// Stand-in for the DevExpress GridColumn: one column of a GridView, over a DataGridView column.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private readonly GridView view;
        private readonly DataGridViewColumn column;
        private ColumnSortOrder sortOrder;

        internal GridColumn(GridView view, string fieldName, DataGridViewColumn column)
        {
            this.view = view;
            FieldName = fieldName;
            this.column = column;
            DisplayFormat = new FormatInfo(ApplyFormat);
        }

        public string FieldName { get; }

        public object Tag { get; set; }

        public bool Visible
        {
            get { return column.Visible; }
            set { column.Visible = value; }
        }

        public int Width
        {
            get { return column.Width; }
            set { column.Width = value; }
        }

        /// <summary>The column's place among the shown columns.</summary>
        public int VisibleIndex
        {
            get { return column.DisplayIndex; }
            set { column.DisplayIndex = value; }
        }

        internal DataGridViewColumn Column => column;

        /// <summary>Descending sorts the grid's rows by this column, largest first.</summary>
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                if (value == ColumnSortOrder.Descending)
                    view.SortDescending(column);
            }
        }

        /// <summary>A DateTime format type formats the cells with FormatString.</summary>
        public FormatInfo DisplayFormat { get; }

        private void ApplyFormat()
        {
            column.DefaultCellStyle.Format = DisplayFormat.FormatType == FormatType.None ? string.Empty : DisplayFormat.FormatString;
        }
    }

    /// <summary>A view's columns, found by field name.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName] => Items.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
