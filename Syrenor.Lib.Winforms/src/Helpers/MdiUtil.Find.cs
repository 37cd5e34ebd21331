using System.Linq;
using System.Windows.Forms;

namespace Syrenor.Lib.Winforms.Helpers {
    public partial class MdiUtil {
        /// <summary>
        /// The MDI child of mdiForm named formName, or null.
        /// </summary>
        private static Form FindSingleInstanceFormInternal(string formName, Form mdiForm) {
            return mdiForm.MdiChildren.FirstOrDefault(f => f.Name == formName);
        }
    }
}
