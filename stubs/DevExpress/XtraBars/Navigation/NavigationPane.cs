// Stand-in for the DevExpress NavigationPane: a ToolStrip of page buttons down the left side and
// the selected page beside it; a page with no content asks for it through QueryControl.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public enum NavigationPaneState
    {
        Regular,
        Collapsed
    }

    public enum ItemShowMode
    {
        ImageAndText
    }

    public delegate void StateChangingEventHandler(object sender, StateChangingEventArgs e);

    /// <summary>Raised before the pane changes State; Cancel keeps the current state.</summary>
    public class StateChangingEventArgs : CancelEventArgs
    {
        public StateChangingEventArgs(NavigationPaneState state)
        {
            State = state;
        }

        public NavigationPaneState State { get; }
    }

    public delegate void QueryControlEventHandler(object sender, QueryControlEventArgs e);

    /// <summary>Raised for a page shown with no content; the Control set here becomes its content.</summary>
    public class QueryControlEventArgs : EventArgs
    {
        public QueryControlEventArgs(NavigationPageBase page)
        {
            Page = page;
        }

        public NavigationPageBase Page { get; }

        public Control Control { get; set; }
    }

    public class NavigationPane : Control, ISupportInitialize
    {
        private readonly ToolStrip strip = new ToolStrip
        {
            Dock = DockStyle.Left,
            LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow,
            GripStyle = ToolStripGripStyle.Hidden
        };
        private NavigationPageBase selectedPage;
        private NavigationPaneState state;

        public NavigationPane()
        {
            Pages = new NavigationPageCollection(this);
            Controls.Add(strip);
        }

        public event StateChangingEventHandler StateChanging;

        public event EventHandler SelectedPageIndexChanged;

        public event QueryControlEventHandler QueryControl;

        public NavigationPageCollection Pages { get; }

        public NavigationPanePageProperties PageProperties { get; } = new NavigationPanePageProperties();

        /// <summary>The pane's size in the Regular state.</summary>
        public Size RegularSize { get; set; }

        /// <summary>Shows the page (asking for its content first if it has none) and raises
        /// SelectedPageIndexChanged.</summary>
        public NavigationPageBase SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == selectedPage)
                    return;
                if (value != null && value.Controls.Count == 0)
                {
                    QueryControlEventArgs e = new QueryControlEventArgs(value);
                    QueryControl?.Invoke(this, e);
                    if (e.Control != null)
                        value.Controls.Add(e.Control);
                }
                selectedPage = value;
                ShowSelectedPage();
                SelectedPageIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Collapsed shows only the page buttons; StateChanging may cancel the change.</summary>
        public NavigationPaneState State
        {
            get { return state; }
            set
            {
                if (value == state)
                    return;
                StateChangingEventArgs e = new StateChangingEventArgs(value);
                StateChanging?.Invoke(this, e);
                if (e.Cancel)
                    return;
                state = value;
                Size = value == NavigationPaneState.Collapsed ? new Size(strip.Width, Height) : RegularSize;
                ShowSelectedPage();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal void AddPage(NavigationPageBase page)
        {
            if (page.Parent != this)
                Controls.Add(page);
            page.Dock = DockStyle.Fill;
            ((Control)page).Visible = false;
            page.Button.Click += (sender, e) => SelectedPage = page;
            strip.Items.Add(page.Button);
            // Docked last, so the strip keeps its side and the page fills the rest.
            strip.SendToBack();
        }

        private void ShowSelectedPage()
        {
            foreach (NavigationPageBase page in Pages)
            {
                page.Button.Checked = page == selectedPage;
                if (page != selectedPage)
                    ((Control)page).Visible = false;
            }
            if (selectedPage != null)
                ((Control)selectedPage).Visible = state == NavigationPaneState.Regular;
        }
    }

    /// <summary>The pane's pages, in the order their buttons are offered.</summary>
    public class NavigationPageCollection : Collection<NavigationPageBase>
    {
        private readonly NavigationPane owner;

        internal NavigationPageCollection(NavigationPane owner)
        {
            this.owner = owner;
        }

        public void AddRange(NavigationPageBase[] pages)
        {
            foreach (NavigationPageBase page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, NavigationPageBase item)
        {
            base.InsertItem(index, item);
            owner.AddPage(item);
        }
    }

    /// <summary>How the page buttons are drawn: always image and caption, as plain text, with no
    /// collapse or expand buttons.</summary>
    public class NavigationPanePageProperties
    {
        public bool AllowHtmlDraw { get; set; }

        public bool ShowCollapseButton { get; set; }

        public bool ShowExpandButton { get; set; }

        public ItemShowMode ShowMode { get; set; }
    }
}
