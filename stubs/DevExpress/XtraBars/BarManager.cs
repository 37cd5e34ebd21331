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
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public List<BarItem> Items { get; } = new List<BarItem>();

        public Control Form { get; set; }

        /// <summary>The images the large bar buttons show, by index.</summary>
        public ImageList LargeImages { get; set; }

        public int MaxItemId { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>Hands the items their images and docks each bar.</summary>
        void ISupportInitialize.EndInit()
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
    }
}
