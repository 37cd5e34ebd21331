using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// ISBN Text Edit Repository
    /// </summary>
    [UserRepositoryItem(nameof(RegisterIsbnTextEdit))]
    public class RepositoryItemISBNTextEdit : RepositoryItemTextEdit
    {
        /// <summary>
        /// Editor name
        /// </summary>
        public const string EditorName = "IsbnTextEdit";

        /// <summary>
        /// Static class constructor
        /// </summary>
        // ReSharper disable once EmptyStaticConstructor
        static RepositoryItemISBNTextEdit()
        {
            // do not remove this constructor
            RegisterIsbnTextEdit();
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public RepositoryItemISBNTextEdit()
        {

        }

        /// <summary>
        /// Editor type name
        /// </summary>
        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Register the ISBN Text Edit
        /// </summary>
        public static void RegisterIsbnTextEdit()
        {

            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                // ReSharper disable once AssignNullToNotNullAttribute
                typeof(IsbnTextEdit),
                typeof(RepositoryItemISBNTextEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
