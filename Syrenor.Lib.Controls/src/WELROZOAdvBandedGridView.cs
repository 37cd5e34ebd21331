/*
 * An advanced banded grid view that blocks editing of "TRACKING" columns unless its
 * WELROZOGridControl is adding a row, and that disables the navigator custom button tagged
 * "ENABLE" once a new row is started. The constructor hooks ShowingEditor and sets alternating-row
 * and focused-cell appearance. AddNewRow and getIndexOfCustomButton work together: the row is
 * added first, then the button is looked up by tag and disabled.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Syrenor.Lib.Controls
{
    public class WELROZOAdvBandedGridView : AdvBandedGridView
    {

        /// <summary>
        /// Chains to the grid constructor with null, so the view is attached to a grid later.
        /// </summary>
        public WELROZOAdvBandedGridView() : this(null)
        {
        }

        public WELROZOAdvBandedGridView(GridControl grid) : base(grid)
        {
            this.ShowingEditor += new CancelEventHandler(View_ShowingEditor);
            // The focused cell is drawn like the rest of its row, while even and odd rows get
            // their own appearances.
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OptionsView.EnableAppearanceEvenRow = true;
            this.OptionsView.EnableAppearanceOddRow = true;
        }

        protected override string ViewName
        {
            get
            {
                // This must match the ViewName of a banded registrator so the grid pairs this view
                // with its ViewInfo and handler.
                return "AdvBandedGridView";
            }
        }

        public override void AddNewRow()
        {
            // Turns on editing first so the new row can be edited even when the view was
            // read-only.
            this.OptionsBehavior.Editable = true;
            ShowEditor();
            base.AddNewRow();
            // Needs GridControl to be set, since the embedded navigator is read from it; if no
            // button carries the tag, nothing is disabled.
            var vBtnIdx = getIndexOfCustomButton("ENABLE");
            if ((vBtnIdx != -1))
                ((NavigatorButtonBase)base.GridControl.EmbeddedNavigator.Buttons.CustomButtons[vBtnIdx]).Enabled = false;
        }

        /// <summary>
        /// Returns the index of the first custom navigator button whose Tag equals tag, or -1; for
        /// tags ordered "A", "ENABLE" the result is 1.
        /// </summary>
        private int getIndexOfCustomButton(string tag)
        {
            int ctrIdx;
            int retVal;
            ctrIdx = -1;
            int index = 0;
            foreach (NavigatorCustomButton b in base.GridControl.EmbeddedNavigator.Buttons.CustomButtons)
            {
                if ((Equals(b.Tag, tag)))
                {
                    ctrIdx = index;
                    break;
                }

                // The checked block makes an overflowing counter throw instead of wrapping.
                checked { ++index; }
            }

            retVal = ctrIdx;
            return retVal;
        }

        private void View_ShowingEditor(object Sender, CancelEventArgs e)
        {
            var vView = (WELROZOAdvBandedGridView)Sender;
            // Columns tagged "TRACKING" can be edited only while the owning WELROZOGridControl is
            // adding a row; the casts assume this view and that grid control type.
            if ((Equals(vView.FocusedColumn.Tag, "TRACKING")))
                e.Cancel = !((WELROZOGridControl)vView.GridControl).IsAdding;
        }
    }
}
