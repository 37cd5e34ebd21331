using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// Pupil Barcode Text Edit Repository
    /// </summary>
    [UserRepositoryItem(nameof(RegisterPupilBarcodeTextEdit))]
    public class RepositoryItemPupilBarcodeTextEdit : RepositoryItemTextEdit
    {
        /// <summary>
        /// Editor name
        /// </summary>
        public const string EditorName = "PupilBarcodeTextEdit";

        /// <summary>
        /// Static class constructor
        /// </summary>
        // ReSharper disable once EmptyStaticConstructor
        static RepositoryItemPupilBarcodeTextEdit()
        {
            // do not remove this constructor
            RegisterPupilBarcodeTextEdit();
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public RepositoryItemPupilBarcodeTextEdit()
        {

        }

        /// <summary>
        /// Editor type name
        /// </summary>
        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Register the Pupil Barcode Text Edit
        /// </summary>
        public static void RegisterPupilBarcodeTextEdit()
        {

            // Registration must happen before the designer or grid asks for this editor name; both
            // static constructors call it for that reason.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                // ReSharper disable once AssignNullToNotNullAttribute
                typeof(PupilBarcodeTextEdit),
                typeof(RepositoryItemPupilBarcodeTextEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
