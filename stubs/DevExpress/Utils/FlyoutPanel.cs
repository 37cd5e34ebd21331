// Stand-in for the DevExpress flyout panel: a panel hidden until ShowPopup shows it over its owner
// control; with Options.CloseOnOuterClick a click outside it hides it again. FlyoutPanelControl is
// its content: a panel that draws ContentImage at ContentImageAlignment behind its controls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.Utils
{
    public class FlyoutPanel : Panel, ISupportInitialize, IMessageFilter
    {
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;
        private const int WmMButtonDown = 0x0207;
        private bool filtering;

        public FlyoutPanel()
        {
            Visible = false;
            Appearance = new AppearanceObject(ApplyAppearance);
        }

        public AppearanceObject Appearance { get; }

        public FlyoutPanelOptions Options { get; } = new FlyoutPanelOptions();

        /// <summary>The control the panel shows over.</summary>
        public Control OwnerControl { get; set; }

        /// <summary>
        /// This stub only adds the panel to the owner's controls at its own Location and shows it
        /// at once. The DevExpress FlyoutPanel places the popup by its anchor options and can
        /// animate it.
        /// </summary>
        public void ShowPopup()
        {
            if (Parent == null)
                OwnerControl?.Controls.Add(this);
            Visible = true;
            BringToFront();
            if (Options.CloseOnOuterClick && !filtering)
            {
                Application.AddMessageFilter(this);
                filtering = true;
            }
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if ((m.Msg == WmLButtonDown || m.Msg == WmRButtonDown || m.Msg == WmMButtonDown) &&
                !RectangleToScreen(ClientRectangle).Contains(MousePosition))
            {
                Visible = false;
                Application.RemoveMessageFilter(this);
                filtering = false;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (filtering)
                Application.RemoveMessageFilter(this);
            filtering = false;
            base.Dispose(disposing);
        }

        private void ApplyAppearance()
        {
            if (Appearance.Font != null)
                Font = Appearance.Font;
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub. DevExpress controls use them to hold back
        /// layout and appearance updates until initialization ends.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class FlyoutPanelOptions
    {
        /// <summary>A click outside the shown panel hides it.</summary>
        public bool CloseOnOuterClick { get; set; }
    }

    public class FlyoutPanelControl : Panel, ISupportInitialize
    {
        private Image contentImage;
        private ContentAlignment contentImageAlignment = ContentAlignment.MiddleCenter;

        public FlyoutPanelControl()
        {
            Appearance = new AppearanceObject(ApplyAppearance);
        }

        public AppearanceObject Appearance { get; }

        /// <summary>The panel this control fills.</summary>
        public FlyoutPanel FlyoutPanel { get; set; }

        /// <summary>The stand-in draws with the system's look.</summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public Image ContentImage
        {
            get { return contentImage; }
            set { contentImage = value; Invalidate(); }
        }

        public ContentAlignment ContentImageAlignment
        {
            get { return contentImageAlignment; }
            set { contentImageAlignment = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (contentImage == null)
                return;
            int align = (int)contentImageAlignment;
            bool left = (align & 0x111) != 0, right = (align & 0x444) != 0;
            bool top = align <= 0x4, bottom = align >= 0x100;
            int x = left ? 0 : right ? ClientSize.Width - contentImage.Width : (ClientSize.Width - contentImage.Width) / 2;
            int y = top ? 0 : bottom ? ClientSize.Height - contentImage.Height : (ClientSize.Height - contentImage.Height) / 2;
            e.Graphics.DrawImage(contentImage, x, y, contentImage.Width, contentImage.Height);
        }

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseBackColor)
                BackColor = Appearance.BackColor;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>A control's skin settings; the stand-in's controls keep the system's look.</summary>
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;

        public bool UseWindowsXPTheme { get; set; }
    }
}
