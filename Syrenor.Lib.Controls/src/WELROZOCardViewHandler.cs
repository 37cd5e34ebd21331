/*
 * Extends the card view key handler so that a plain Delete press removes the focused card; the
 * base handler runs first, and the row is deleted only when the view state is None.
 */
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.Handler;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;

namespace Syrenor.Lib.Controls
{
    public class WELROZOCardViewHandler : CardHandler
    {
        public WELROZOCardViewHandler(CardView cardView) : base(cardView)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyData includes modifiers, so Shift+Delete or Ctrl+Delete does not match.
            if ((e.KeyData == Keys.Delete & base.View.State == CardState.None))
            {
                base.View.DeleteRow(base.View.FocusedRowHandle);
            }
        }
    }
}
