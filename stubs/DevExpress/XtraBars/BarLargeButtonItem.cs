// Stand-in for the DevExpress BarLargeButtonItem: a bar button showing a large image above its
// caption, taken from the manager's LargeImages or from its own glyphs.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarLargeButtonItem : BarButtonItem
    {
        private int largeImageIndexHot = -1;
        private bool hot;

        public BarLargeButtonItem()
        {
            ImageOptions = new BarItemImageOptions(UpdateImage);
            Button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            Button.TextImageRelation = TextImageRelation.ImageAboveText;
            Button.ImageScaling = ToolStripItemImageScaling.None;
            Button.MouseEnter += (sender, e) => { hot = true; UpdateImage(); };
            Button.MouseLeave += (sender, e) => { hot = false; UpdateImage(); };
        }

        public BarLargeButtonItem(BarManager manager, string caption)
            : this()
        {
            Caption = caption;
            SetManager(manager);
        }

        public BarItemImageOptions ImageOptions { get; }

        public int LargeImageIndex
        {
            get { return ImageOptions.LargeImageIndex; }
            set { ImageOptions.LargeImageIndex = value; }
        }

        public int LargeImageIndexDisabled
        {
            get { return ImageOptions.DisabledLargeImageIndex; }
            set { ImageOptions.DisabledLargeImageIndex = value; }
        }

        /// <summary>Images of its own, shown instead of the manager's LargeImages when set.</summary>
        public Image LargeGlyph { get; set; }

        public Image LargeGlyphDisabled { get; set; }

        public Image LargeGlyphHot { get; set; }

        /// <summary>The image shown while the pointer is over the button.</summary>
        public int LargeImageIndexHot
        {
            get { return largeImageIndexHot; }
            set { largeImageIndexHot = value; UpdateImage(); }
        }

        /// <summary>The disabled image while disabled, the hot one under the pointer, else the large one.</summary>
        internal override void UpdateImage()
        {
            Image glyph = !Enabled ? LargeGlyphDisabled ?? LargeGlyph : (hot ? LargeGlyphHot : null) ?? LargeGlyph;
            if (glyph != null)
            {
                Button.Image = glyph;
                return;
            }
            ImageList images = Manager?.LargeImages;
            int index = !Enabled ? ImageOptions.DisabledLargeImageIndex : hot ? LargeImageIndexHot : ImageOptions.LargeImageIndex;
            if (hot && index < 0)
                index = ImageOptions.LargeImageIndex;
            Button.Image = images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
        }
    }

    /// <summary>Indexes into the manager's LargeImages.</summary>
    public class BarItemImageOptions
    {
        private readonly System.Action changed;
        private int largeImageIndex = -1;
        private int disabledLargeImageIndex = -1;

        internal BarItemImageOptions(System.Action changed)
        {
            this.changed = changed;
        }

        public int LargeImageIndex
        {
            get { return largeImageIndex; }
            set { largeImageIndex = value; changed(); }
        }

        public int DisabledLargeImageIndex
        {
            get { return disabledLargeImageIndex; }
            set { disabledLargeImageIndex = value; changed(); }
        }
    }
}
