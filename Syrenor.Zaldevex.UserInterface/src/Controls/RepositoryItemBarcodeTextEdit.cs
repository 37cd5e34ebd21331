using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// Barcode Text Edit Repository
    /// </summary>
    [UserRepositoryItem(nameof(RegisterBarcodeTextEdit))]
    public class RepositoryItemBarcodeTextEdit : RepositoryItemTextEdit
    {
        /// <summary>
        /// Editor name
        /// </summary>
        public const string EditorName = "BarcodeTextEdit";

        /// <summary>
        /// Static class constructor
        /// </summary>
        // ReSharper disable once EmptyStaticConstructor
        static RepositoryItemBarcodeTextEdit()
        {
            // do not remove this constructor
            RegisterBarcodeTextEdit();
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public RepositoryItemBarcodeTextEdit()
        {

        }

        /// <summary>
        /// Editor type name
        /// </summary>
        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Register the Barcode Text Edit
        /// </summary>
        public static void RegisterBarcodeTextEdit()
        {

            // Each call adds a new entry, so the static constructor makes sure registration runs
            // once before the type is used.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                // ReSharper disable once AssignNullToNotNullAttribute
                typeof(BarcodeTextEdit),
                typeof(RepositoryItemBarcodeTextEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
