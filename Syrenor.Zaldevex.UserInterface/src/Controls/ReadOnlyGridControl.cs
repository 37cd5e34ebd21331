/*
 * A grid control whose default view is set up for viewing only: cells cannot be edited, columns
 * cannot be moved, grouped or opened from a column menu, and the group panel is hidden, while an
 * auto filter row, alternating even and odd row appearances and full-row focus are shown.
 */
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// Zaldevex Grid Control
    /// </summary>
    [ToolboxItem(true)]
    public class ReadOnlyGridControl : GridControl
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public ReadOnlyGridControl()
        {

        }

        /// <summary>
        /// Create default View
        /// </summary>
        /// <returns></returns>
        protected override BaseView CreateDefaultView()
        {
            var baseView = base.CreateDefaultView();
            // The options are applied only when the base creates a GridView; any other view type
            // is returned as it came.
            if (baseView is GridView gv)
            {
                gv.OptionsBehavior.Editable = false;
                gv.OptionsCustomization.AllowColumnMoving = false;
                gv.OptionsCustomization.AllowGroup = false;
                gv.OptionsMenu.EnableColumnMenu = false;
                gv.OptionsView.ShowAutoFilterRow = true;
                gv.OptionsView.ShowGroupPanel = false;
                gv.OptionsView.EnableAppearanceEvenRow = true;
                gv.OptionsView.EnableAppearanceOddRow = true;
                gv.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
                gv.OptionsSelection.EnableAppearanceFocusedCell = false;
            }

            return baseView;
        }
    }
}
