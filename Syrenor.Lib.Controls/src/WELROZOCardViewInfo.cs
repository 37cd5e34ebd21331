using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// Used by WELROZOCardViewInfoRegistrator so the custom card view has a ViewInfo type of its
    /// own.
    /// </summary>
    public class WELROZOCardViewInfo : CardViewInfo
    {
        public WELROZOCardViewInfo(CardView cardView) : base((CardView)cardView)
        {
        }
    }
}
