using DevExpress.XtraEditors;

namespace Syrenor.Lib.Winforms {
    /// <summary>
    /// Base of the library's forms.
    /// </summary>
    public class BaseForm : XtraForm {
    }
}
