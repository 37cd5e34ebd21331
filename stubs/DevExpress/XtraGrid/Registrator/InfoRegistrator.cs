// Stand-in for the DevExpress view registrators: each makes, under its view name, a view with its
// view info and handler; a GridControl makes a view by name from the registrators it holds.
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.Handler;
using DevExpress.XtraGrid.Views.Card.ViewInfo;

namespace DevExpress.XtraGrid.Registrator
{
    public abstract class BaseInfoRegistrator
    {
        public abstract string ViewName { get; }

        public abstract BaseView CreateView(GridControl grid);

        public abstract BaseViewInfo CreateViewInfo(BaseView view);

        public abstract BaseViewHandler CreateHandler(BaseView view);
    }

    public class CardInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName => "CardView";

        public override BaseView CreateView(GridControl grid)
        {
            return new CardView(grid);
        }

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            return new CardViewInfo((CardView)view);
        }

        public override BaseViewHandler CreateHandler(BaseView view)
        {
            return new CardHandler((CardView)view);
        }
    }

    /// <summary>Registrators by view name; the latest for a name wins.</summary>
    public class InfoCollection : Collection<BaseInfoRegistrator>
    {
        public BaseInfoRegistrator this[string viewName] => Items.LastOrDefault(r => r.ViewName == viewName);
    }
}
