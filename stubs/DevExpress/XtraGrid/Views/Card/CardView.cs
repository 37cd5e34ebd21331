// Stand-in for the DevExpress CardView, its view info and its handler: the stand-in shows each
// card as a row of the grid.
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Card
{
    /// <summary>Editing while a card's field editor is open; otherwise None.</summary>
    public enum CardState
    {
        None,
        Editing
    }

    public class CardView : GridView
    {
        public CardView()
        {
        }

        public CardView(GridControl grid)
            : base(grid)
        {
        }

        public CardState State => GridControl.IsCurrentCellInEditMode ? CardState.Editing : CardState.None;

        protected override string ViewName => "CardView";
    }
}

namespace DevExpress.XtraGrid.Views.Card.ViewInfo
{
    public class CardViewInfo : BaseViewInfo
    {
        public CardViewInfo(CardView view)
            : base(view)
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Card.Handler
{
    public class CardHandler : BaseViewHandler
    {
        public CardHandler(CardView view)
            : base(view)
        {
        }

        public new CardView View => (CardView)base.View;
    }
}
