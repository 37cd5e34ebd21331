// Stand-in for the DevExpress enum ColumnSortOrder.
namespace DevExpress.Data
{
    /// <summary>How a grid column sorts the rows; None leaves them in data source order.</summary>
    public enum ColumnSortOrder
    {
        None,
        Descending
    }
}
