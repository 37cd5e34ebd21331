using System;
using DevExpress.XtraGrid.Views.Grid;

namespace Syrenor.Lib.Winforms.Helpers {
    public class CrudHelper {
        public CrudHelper() {
        }

        /// <summary>
        /// Shanges refresh action of grid view while saving scroll position and add/edit/delete operations over the main view
        /// </summary>
        /// <param name="view">Main Grid View</param>
        /// <param name="refreshAction">Action of refreshing data</param>
        public static void DoRefreshWhileSavingPosition(GridView view, Action refreshAction) {
            // Both are read before refreshAction runs, since the refresh may change them.
            int iTopRowIndex = view.TopRowIndex;
            int iActiveRowHandle = view.FocusedRowHandle;

            refreshAction();

            //Restore old position
            //https://www.devexpress.com/Support/Center/Question/Details/q160772
            if (view.RowCount > iTopRowIndex) {
                view.TopRowIndex = iTopRowIndex;
                view.FocusedRowHandle = iActiveRowHandle;
            }
        }
    }
}
