using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Grid;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// A grid whose rows are edited in place between BeginDataEdit and EndDataEdit or
    /// CancelDataEdit. IsAdding holds while the focused row is a new row not yet ended.
    /// </summary>
    public class WELROZOGridControl : GridControl
    {
        public WELROZOGridControl()
        {
        }

        public bool IsAdding => FocusedView is GridView view && view.IsNewItemRow(view.FocusedRowHandle);

        public bool IsEditing { get; private set; }

        public void BeginDataEdit()
        {
            IsEditing = true;
            SetEditable(true);
        }

        /// <summary>
        /// Ends the pending edit, keeping it; false leaves the grid editing.
        /// </summary>
        public bool EndDataEdit()
        {
            if (FocusedView is GridView view && !view.UpdateCurrentRow())
                return false;
            IsEditing = false;
            SetEditable(false);
            return true;
        }

        /// <summary>
        /// Drops the pending edit and a row being added.
        /// </summary>
        public void CancelDataEdit()
        {
            (FocusedView as GridView)?.CancelUpdateCurrentRow();
            IsEditing = false;
            SetEditable(false);
        }

        /// <summary>
        /// The card view registered under "WELROZOGridView" can be made with CreateView.
        /// </summary>
        protected override void RegisterAvailableViewsCore(InfoCollection collection)
        {
            base.RegisterAvailableViewsCore(collection);
            collection.Add(new WELROZOCardViewInfoRegistrator());
        }

        private void SetEditable(bool editable)
        {
            if (FocusedView is GridView view)
                view.OptionsBehavior.Editable = editable;
        }
    }
}
