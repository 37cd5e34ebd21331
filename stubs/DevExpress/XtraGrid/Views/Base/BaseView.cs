// Stand-in for the DevExpress BaseView: a view that shows a GridControl's data, and the view info
// and handler a registrator makes for a view.
using System;
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component
    {
        public GridControl GridControl { get; set; }

        public string Name { get; set; }

        /// <summary>The name the view is registered under.</summary>
        protected virtual string ViewName => "BaseView";

        /// <summary>Made with the view by its registrator: its layout and its input handler.</summary>
        internal Base.ViewInfo.BaseViewInfo ViewInfo { get; set; }

        internal Base.Handler.BaseViewHandler Handler { get; set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    /// <summary>A view's layout; the stand-in's DataGridView lays itself out.</summary>
    public class BaseViewInfo
    {
        public BaseViewInfo(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Base.Handler
{
    using System.Windows.Forms;

    /// <summary>Takes the keys pressed in the grid while its view is the grid's main view.</summary>
    public class BaseViewHandler
    {
        public BaseViewHandler(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        internal void ProcessKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
    }
}
