// Stand-in for the DevExpress BarManager: puts each of its bars, as a ToolStrip, into the bar dock
// control on the side the bar's DockStyle names.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            Items = new BarItemCollection(this);
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public event ItemClickEventHandler ItemClick;

        public BarItemCollection Items { get; }

        /// <summary>The images the bar items and menu entries show, by index.</summary>
        public ImageList Images { get; set; }

        /// <summary>The bar that holds the form's menus.</summary>
        public Bar MainMenu { get; set; }

        public Control Form { get; set; }

        /// <summary>The images the large bar buttons show, by index.</summary>
        public ImageList LargeImages { get; set; }

        public int MaxItemId { get; set; }

        public void BeginInit()
        {
        }

        /// <summary>Hands the items their images and docks each bar.</summary>
        public void EndInit()
        {
            foreach (BarItem item in Items)
                item.SetManager(this);
            foreach (Bar bar in Bars)
            {
                DockStyle side = bar.DockSide;
                BarDockControl dockControl = DockControls.Find(d => d.Dock == side);
                dockControl?.Controls.Add(bar.Strip);
            }
        }

        internal void OnItemClick(ItemClickEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }
    }

    /// <summary>A manager's items; an item added here is the manager's, and is found by name.</summary>
    public class BarItemCollection : List<BarItem>
    {
        private readonly BarManager manager;

        internal BarItemCollection(BarManager manager)
        {
            this.manager = manager;
        }

        public BarItem this[string name] => Find(i => i.Name == name);

        /// <summary>Returns the item's index.</summary>
        public new int Add(BarItem item)
        {
            base.Add(item);
            item.SetManager(manager);
            return Count - 1;
        }
    }
}
