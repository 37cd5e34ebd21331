/*
 * A registrator whose factory methods supply the view, its layout info and its key handler:
 * CreateView builds a WelrozoCardView, and the other two wrap the view they receive in
 * WELROZOCardViewInfo and WELROZOCardViewHandler.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Card.Handler;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// Ties views, ViewInfo and handlers to the "WELROZOGridView" name so the grid creates them
    /// together.
    /// </summary>
    public class WELROZOCardViewInfoRegistrator : CardInfoRegistrator
    {
        public WELROZOCardViewInfoRegistrator()
        {
        }

        /// <summary>
        /// This name is the key that pairs the three factories; the view's own ViewName must match
        /// it.
        /// </summary>
        public override string ViewName => "WELROZOGridView";

        public override BaseView CreateView(GridControl grid)
        {
            BaseView ret;
            ret = new WelrozoCardView(grid);
            return ret;
        }

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            BaseViewInfo ret;
            // The cast throws if the view passed in is not a CardView; the same applies in
            // CreateHandler.
            ret = new WELROZOCardViewInfo((DevExpress.XtraGrid.Views.Card.CardView)view);
            return ret;
        }

        public override BaseViewHandler CreateHandler(BaseView view)
        {
            BaseViewHandler ret;
            // Connects the Delete-key behaviour to every view this registrator creates.
            ret = new WELROZOCardViewHandler((DevExpress.XtraGrid.Views.Card.CardView)view);
            return ret;
        }
    }
}
