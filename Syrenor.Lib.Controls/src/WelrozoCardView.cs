using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Card;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// The card view WELROZOCardViewInfoRegistrator makes, with its view info and handler.
    /// </summary>
    public class WelrozoCardView : CardView
    {
        public WelrozoCardView(GridControl grid) : base(grid)
        {
        }
    }
}
