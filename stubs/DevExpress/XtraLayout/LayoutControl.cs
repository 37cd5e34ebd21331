// Stand-in for the DevExpress LayoutControl: a container of controls.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : ContainerControl
    {
    }
}
