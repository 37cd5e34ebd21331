// Stand-in for the DevExpress NavigationPage and NavigationPageBase: a panel shown as one page of
// a NavigationPane, offered by a button with its caption and image.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
    public class NavigationPageBase : Panel
    {
        internal readonly ToolStripButton Button = new ToolStripButton
        {
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
            TextImageRelation = TextImageRelation.ImageBeforeText,
            ImageAlign = ContentAlignment.MiddleLeft,
            TextAlign = ContentAlignment.MiddleLeft
        };

        public string Caption
        {
            get { return Button.Text; }
            set { Button.Text = value; }
        }

        /// <summary>Whether the pane offers the page; false hides its button.</summary>
        public new bool Visible
        {
            get { return Button.Available; }
            set { Button.Available = value; }
        }
    }

    public class NavigationPage : NavigationPageBase
    {
        public NavigationPage()
        {
            ImageOptions = new NavigationPageImageOptions(Button);
        }

        public NavigationPageImageOptions ImageOptions { get; }

        public NavigationPageProperties Properties { get; } = new NavigationPageProperties();
    }

    /// <summary>The image on the page's button.</summary>
    public class NavigationPageImageOptions
    {
        private readonly ToolStripButton button;

        internal NavigationPageImageOptions(ToolStripButton button)
        {
            this.button = button;
        }

        public Image Image
        {
            get { return button.Image; }
            set { button.Image = value; }
        }
    }

    /// <summary>The page's own collapse and expand buttons; the stand-in draws none.</summary>
    public class NavigationPageProperties
    {
        public DefaultBoolean ShowCollapseButton { get; set; }

        public DefaultBoolean ShowExpandButton { get; set; }
    }
}
