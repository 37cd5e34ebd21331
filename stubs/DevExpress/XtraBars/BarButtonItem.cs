// Stand-ins for the DevExpress BarButtonItem, BarSubItem, BarItemLink and PopupControl: a button
// that can stay pressed (Check) or drop a control down under itself (DropDown), a menu of items,
// and an item's place on a bar or in a menu.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown
    }

    /// <summary>A control that a DropDown-style bar button shows under itself.</summary>
    public class PopupControl : UserControl
    {
    }

    public class BarButtonItem : BarItem
    {
        private bool down;

        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
            : base(manager, caption)
        {
        }

        public BarButtonItem(BarManager manager, string caption, int imageIndex)
            : base(manager, caption)
        {
            ImageIndex = imageIndex;
        }

        public BarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut)
            : this(manager, caption, imageIndex)
        {
            ItemShortcut = shortcut;
        }

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>Whether a Check-style button is pressed; a click turns it over before ItemClick.</summary>
        public bool Down
        {
            get { return down; }
            set
            {
                down = value;
                foreach (ToolStripItem link in Links)
                {
                    if (link is ToolStripButton button)
                        button.Checked = value;
                    else if (link is ToolStripMenuItem menuItem)
                        menuItem.Checked = value;
                }
            }
        }

        public PopupControl DropDownControl { get; set; }

        internal override void OnClick()
        {
            if (!Enabled)
                return;
            if (ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
            if (ButtonStyle == BarButtonStyle.DropDown && DropDownControl != null && Button.Owner != null)
            {
                var dropDown = new ToolStripDropDown();
                dropDown.Items.Add(new ToolStripControlHost(DropDownControl));
                dropDown.Show(Button.Owner, Button.Bounds.Left, Button.Bounds.Bottom);
            }
            base.OnClick();
        }
    }

    /// <summary>A menu: on a bar a drop-down button, inside another menu a submenu.</summary>
    public class BarSubItem : BarItem
    {
        private readonly ToolStripDropDownMenu menu = new ToolStripDropDownMenu();

        public BarSubItem(BarManager manager, string caption)
            : base(manager, caption)
        {
            ItemLinks = new BarItemLinkCollection(menu, true);
        }

        public BarItemLinkCollection ItemLinks { get; }

        internal override ToolStripItem BarControl
        {
            get
            {
                var button = new ToolStripDropDownButton(Caption) { DropDown = menu, ShowDropDownArrow = false, Enabled = Enabled, Alignment = Button.Alignment };
                Links.Add(button);
                return button;
            }
        }

        internal override ToolStripItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(Caption) { DropDown = menu, Enabled = Enabled };
            Links.Add(menuItem);
            return menuItem;
        }
    }

    /// <summary>The items shown on a bar or in a menu, in order.</summary>
    public class BarItemLinkCollection
    {
        private readonly ToolStrip strip;
        private readonly bool isMenu;

        internal BarItemLinkCollection(ToolStrip strip, bool isMenu)
        {
            this.strip = strip;
            this.isMenu = isMenu;
        }

        public BarItemLink Add(BarItem item)
        {
            ToolStripItem control = isMenu ? item.CreateMenuItem() : item.BarControl;
            strip.Items.Add(control);
            return new BarItemLink(strip, control);
        }
    }

    /// <summary>An item's place on a bar or in a menu.</summary>
    public class BarItemLink
    {
        private readonly ToolStrip strip;
        private readonly ToolStripItem control;
        private ToolStripSeparator separator;

        internal BarItemLink(ToolStrip strip, ToolStripItem control)
        {
            this.strip = strip;
            this.control = control;
        }

        /// <summary>A separator stands before the item.</summary>
        public bool BeginGroup
        {
            get { return separator != null; }
            set
            {
                if (value && separator == null)
                {
                    separator = new ToolStripSeparator { Alignment = control.Alignment };
                    strip.Items.Insert(strip.Items.IndexOf(control), separator);
                }
                else if (!value && separator != null)
                {
                    strip.Items.Remove(separator);
                    separator = null;
                }
            }
        }
    }
}
