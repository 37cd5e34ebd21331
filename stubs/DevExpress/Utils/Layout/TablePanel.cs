// Stand-in for the DevExpress TablePanel: a TableLayoutPanel whose columns and rows are given as
// TablePanelColumn and TablePanelRow.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    /// <summary>Relative entries share the free space by their values; Absolute ones are pixels.</summary>
    public enum TablePanelEntityStyle
    {
        Absolute,
        Relative
    }

    /// <summary>Lays its controls out in the given columns and rows (SetColumn, SetRow).</summary>
    public class TablePanel : TableLayoutPanel, ISupportInitialize
    {
        public TablePanel()
        {
            Columns = new TablePanelColumnCollection(this);
            Rows = new TablePanelRowCollection(this);
        }

        public TablePanelColumnCollection Columns { get; }

        public TablePanelRowCollection Rows { get; }

        /// <summary>
        /// BeginInit and EndInit do nothing here, so each column, row and control added during
        /// initialization lays out at once. The DevExpress TablePanel defers that until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal static SizeType ToSizeType(TablePanelEntityStyle style)
        {
            return style == TablePanelEntityStyle.Relative ? SizeType.Percent : SizeType.Absolute;
        }
    }

    public class TablePanelColumn
    {
        public TablePanelColumn(TablePanelEntityStyle style, float width)
        {
            Style = style;
            Width = width;
        }

        internal TablePanelEntityStyle Style { get; }

        internal float Width { get; }
    }

    public class TablePanelRow
    {
        public TablePanelRow(TablePanelEntityStyle style, float height)
        {
            Style = style;
            Height = height;
        }

        internal TablePanelEntityStyle Style { get; }

        internal float Height { get; }
    }

    public class TablePanelColumnCollection
    {
        private readonly TablePanel owner;

        internal TablePanelColumnCollection(TablePanel owner)
        {
            this.owner = owner;
        }

        public void AddRange(TablePanelColumn[] columns)
        {
            foreach (TablePanelColumn column in columns)
                owner.ColumnStyles.Add(new ColumnStyle(TablePanel.ToSizeType(column.Style), column.Width));
            owner.ColumnCount = owner.ColumnStyles.Count;
        }
    }

    public class TablePanelRowCollection
    {
        private readonly TablePanel owner;

        internal TablePanelRowCollection(TablePanel owner)
        {
            this.owner = owner;
        }

        public void AddRange(TablePanelRow[] rows)
        {
            foreach (TablePanelRow row in rows)
                owner.RowStyles.Add(new RowStyle(TablePanel.ToSizeType(row.Style), row.Height));
            owner.RowCount = owner.RowStyles.Count;
        }
    }
}
