// Stand-in for the DevExpress grid find panel (FindControl); the stand-in's grids show none.
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Controls
{
    public class FindControl : ContainerControl
    {
    }
}
