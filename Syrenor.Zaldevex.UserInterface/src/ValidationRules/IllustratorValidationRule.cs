/*
 * Validation rule for an illustrator value. Blank input passes, but non-blank text without a comma
 * fails with a message asking for a surname.
 */
using System;
using DevExpress.XtraEditors.DXErrorProvider;
using System.Windows.Forms;

namespace Syrenor.Zaldevex.UserInterface.ValidationRules
{
    public class IllustratorValidationRule : ValidationRule
    {
        public IllustratorValidationRule()
        {
        }

        public override bool Validate(Control control, object value)
        {
            ErrorType = ErrorType.Default;
            // A DBNull value from a data-bound field becomes null here, so it counts as blank and
            // passes.
            if (value == DBNull.Value)
            {
                value = null;
            }
            string illustrator = value as string;
            bool isValid = true;
            if (!String.IsNullOrWhiteSpace(illustrator))
            {
                // For example, "Smith, J" passes, while "John Smith" fails.
                if (illustrator.IndexOf(',') == -1)
                {
                    isValid = false;
                    ErrorText = "Illustrator should contain a surname";
                }
            }

            return isValid;
        }
    }
}
