// Stand-in for the DevExpress Bar: a ToolStrip holding the buttons of the items linked to it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>The side of the form a bar is docked to.</summary>
    public enum BarDockStyle
    {
        Top,
        Bottom
    }

    public class Bar : Component
    {
        internal readonly ToolStrip Strip = new ToolStrip { Dock = System.Windows.Forms.DockStyle.Fill };

        public Bar()
        {
            OptionsBar = new BarOptions(Strip);
            LinksPersistInfo = new LinksInfo(Strip);
            ItemLinks = new BarItemLinkCollection(Strip, false);
        }

        public BarItemLinkCollection ItemLinks { get; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        public string BarName
        {
            get { return Strip.Name; }
            set { Strip.Name = value; }
        }

        public string Text
        {
            get { return Strip.Text; }
            set { Strip.Text = value; }
        }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; }

        public Point FloatLocation { get; set; }

        public LinksInfo LinksPersistInfo { get; }

        public BarOptions OptionsBar { get; }

        /// <summary>The side the bar docks to, in Windows Forms terms.</summary>
        internal System.Windows.Forms.DockStyle DockSide =>
            (System.Windows.Forms.DockStyle)Enum.Parse(typeof(System.Windows.Forms.DockStyle), DockStyle.ToString());
    }

    /// <summary>Links an item to a bar: the item's button is put on the bar.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        internal BarItem Item { get; }
    }

    /// <summary>The items a bar shows, in order.</summary>
    public class LinksInfo
    {
        private readonly ToolStrip strip;

        internal LinksInfo(ToolStrip strip)
        {
            this.strip = strip;
        }

        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links)
                strip.Items.Add(link.Item.BarControl);
        }
    }

    /// <summary>The bar's options. DrawDragBorder shows the strip's grip; the bar always takes its
    /// whole row and offers no customization or close button.</summary>
    public class BarOptions
    {
        private readonly ToolStrip strip;

        internal BarOptions(ToolStrip strip)
        {
            this.strip = strip;
        }

        public bool AllowQuickCustomization { get; set; }

        public bool AllowRename { get; set; }

        /// <summary>Items that do not fit wrap onto further rows.</summary>
        public bool MultiLine
        {
            get { return strip.LayoutStyle == ToolStripLayoutStyle.Flow; }
            set { strip.LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow; }
        }

        public bool DisableClose { get; set; }

        public bool DisableCustomization { get; set; }

        public bool DrawDragBorder
        {
            get { return strip.GripStyle == ToolStripGripStyle.Visible; }
            set { strip.GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; }
        }

        public bool UseWholeRow { get; set; }
    }
}
