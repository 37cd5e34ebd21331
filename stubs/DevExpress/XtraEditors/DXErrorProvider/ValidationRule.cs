// Stand-in for the DevExpress validation rule: a check of an editor's value, with the text and the
// kind of error to show when it fails.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>How a failed check is shown: Warning does not stop the edit.</summary>
    public enum ErrorType
    {
        Default,
        Warning
    }

    public abstract class ValidationRule
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }

        /// <summary>True when the control's value passes the rule.</summary>
        public abstract bool Validate(Control control, object value);
    }
}
