/*
 * Reports whether code runs in the Windows Forms designer. It checks the process-wide
 * LicenseManager usage mode first, then the DesignMode flag of a site.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrenor.Lib.Winforms.Helpers {
    public static class DesignModeHelper {
        public static bool IsInDesignMode(Control ctrl) {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return true;

            // Walks up the Parent chain, since a nested control may lack a site while an ancestor
            // has one.
            while (ctrl != null) {
                if (ctrl.Site != null && ctrl.Site.DesignMode)
                    return true;
                ctrl = ctrl.Parent;
            }

            return false;
        }

        public static bool IsInDesignMode(Component component) {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;

            return component.Site?.DesignMode ?? false;
        }
    }
}
