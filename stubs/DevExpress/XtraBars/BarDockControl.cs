// Stand-in for the DevExpress BarDockControl: the strip along one side of the form that holds
// the bars docked there.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }
}
