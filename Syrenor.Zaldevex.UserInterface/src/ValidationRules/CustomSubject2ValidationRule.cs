/*
 * Warns when the subject codes chosen in two lookup editors disagree on whether they are fiction.
 * Validate reads both editors' current values, looks up each subject through the subject manager
 * and compares their FictionInd flags. If either editor is empty or either code finds no subject,
 * the rule passes.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.UserInterface.ValidationRules
{
    public class CustomSubject2ValidationRule : ValidationRule
    {
        #region construction and destruction

        public CustomSubject2ValidationRule(LookUpEdit classCode1LookupEdit, LookUpEdit classCode2LookupEdit,
                                            IRefSubjectManager refSubjectManager)
        {
            _classCode1LookupEdit = classCode1LookupEdit;
            _refSubjectManager = refSubjectManager;
            _classCode2LookupEdit = classCode2LookupEdit;
        }

        #endregion

        #region overridden methods

        public override bool Validate(Control control, object value)
        {
            // Set on every call, so a mismatch is reported as a warning.
            ErrorType = ErrorType.Warning;
            if (value == DBNull.Value)
            {
                value = null;
            }

            var result = true;
            // With either editor empty there is no pair to compare, so the result stays true.
            if (_classCode1LookupEdit.EditValue != null &&
                _classCode2LookupEdit.EditValue != null)
            {
                var refSubject1 = _refSubjectManager.Get(_classCode1LookupEdit.EditValue.ToString());
                var refSubject2 = _refSubjectManager.Get(_classCode2LookupEdit.EditValue.ToString());
                if (refSubject1 != null && refSubject2 != null)
                {
                    // For example, a fiction subject against a non-fiction one gives false.
                    result = refSubject1.FictionInd == refSubject2.FictionInd;
                    // The message is chosen from the first editor's subject and is set even when
                    // the flags match.
                    ErrorText = refSubject1.FictionInd
                                    ? "A fiction subject code cannot be paired with a non-fiction subject code."
                                    : "A non-fiction subject code cannot be paired with a fiction subject code.";
                }
            }

            return result;
        }

        #endregion

        #region fields

        private readonly LookUpEdit _classCode1LookupEdit;
        private readonly LookUpEdit _classCode2LookupEdit;
        private readonly IRefSubjectManager _refSubjectManager;

        #endregion
    }
}
