// Stand-in for the DevExpress AdvBandedGridView: a GridView; the stand-in draws no bands.
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class AdvBandedGridView : GridView
    {
        public AdvBandedGridView()
        {
        }

        public AdvBandedGridView(GridControl grid)
            : base(grid)
        {
        }
    }
}
