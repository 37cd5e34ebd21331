// Stand-in for the DevExpress BarItem: a command shown as a ToolStripButton on the bar it is
// linked to, and as a ToolStripMenuItem in each menu it is linked to.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    /// <summary>Right puts the item at the far end of its bar.</summary>
    public enum BarItemLinkAlignment
    {
        Default,
        Right
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : System.EventArgs
    {
        public ItemClickEventArgs()
        {
        }

        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        /// <summary>The item clicked.</summary>
        public BarItem Item { get; }
    }

    /// <summary>How an item joins a parent form's menu when menus merge.</summary>
    public enum BarMenuMerge
    {
        Add,
        MergeItems,
        Replace
    }

    /// <summary>The key that clicks an item from its menu.</summary>
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    public class BarItem : Component
    {
        internal readonly ToolStripButton Button = new ToolStripButton();
        /// <summary>Every place the item is shown: its bar button and the menu entries made for it.</summary>
        internal readonly List<ToolStripItem> Links = new List<ToolStripItem>();
        private bool enabled = true;
        private int imageIndex = -1;
        private int imageIndexDisabled = -1;
        private BarItemVisibility visibility;
        private BarItemLinkAlignment alignment;

        public BarItem()
        {
            Links.Add(Button);
            Button.Click += (sender, e) => OnClick();
        }

        /// <summary>Made for a manager, the item is one of its items.</summary>
        protected BarItem(BarManager manager, string caption)
            : this()
        {
            Caption = caption;
            Manager = manager;
        }

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get { return Button.Text; }
            set { Links.ForEach(l => l.Text = value); }
        }

        public string Name
        {
            get { return Button.Name; }
            set { Button.Name = value; }
        }

        public int Id { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Links.ForEach(l => l.Enabled = value); UpdateImage(); }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Links.ForEach(l => l.Available = value != BarItemVisibility.Never); }
        }

        public BarItemLinkAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Button.Alignment = value == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            }
        }

        public object Tag { get; set; }

        /// <summary>The tool tip.</summary>
        public string Hint
        {
            get { return Button.ToolTipText; }
            set { Links.ForEach(l => l.ToolTipText = value); }
        }

        public BarMenuMerge MergeType { get; set; }

        public int MergeOrder { get; set; }

        /// <summary>The image, from the manager's Images.</summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; UpdateImage(); }
        }

        /// <summary>The image while disabled, from the manager's Images.</summary>
        public int ImageIndexDisabled
        {
            get { return imageIndexDisabled; }
            set { imageIndexDisabled = value; UpdateImage(); }
        }

        /// <summary>The key that clicks the item from its menu.</summary>
        public BarShortcut ItemShortcut { get; set; }

        public string ShortcutKeyDisplayString { get; set; }

        internal BarManager Manager { get; private set; }

        internal void SetManager(BarManager manager)
        {
            Manager = manager;
            UpdateImage();
        }

        /// <summary>Raises ItemClick, on the item and on its manager, while the item is enabled.</summary>
        internal virtual void OnClick()
        {
            if (!enabled)
                return;
            var args = new ItemClickEventArgs(this);
            ItemClick?.Invoke(this, args);
            Manager?.OnItemClick(args);
        }

        /// <summary>What the item shows on a bar.</summary>
        internal virtual ToolStripItem BarControl => Button;

        /// <summary>A menu entry for the item; it clicks the item and follows its state.</summary>
        internal virtual ToolStripItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(Caption) { Enabled = enabled, ToolTipText = Hint, ShortcutKeyDisplayString = ShortcutKeyDisplayString };
            if (ItemShortcut != null)
                menuItem.ShortcutKeys = ItemShortcut.Key;
            menuItem.Click += (sender, e) => OnClick();
            Links.Add(menuItem);
            UpdateImage();
            return menuItem;
        }

        /// <summary>The image at ImageIndex (ImageIndexDisabled while disabled) in the manager's Images.</summary>
        internal virtual void UpdateImage()
        {
            ImageList images = Manager?.Images;
            int index = !Enabled && ImageIndexDisabled >= 0 ? ImageIndexDisabled : ImageIndex;
            System.Drawing.Image image = images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
            Links.ForEach(l => l.Image = image);
        }
    }
}
