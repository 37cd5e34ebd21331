using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// File link repository item: the settings of a FileHyperlinkEdit.
    /// </summary>
    [UserRepositoryItem(nameof(Register))]
    public class RepositoryItemFileHyperlinkEdit : RepositoryItemHyperLinkEdit
    {
        public const string EditorName = "FileHyperlinkEdit";

        static RepositoryItemFileHyperlinkEdit()
        {
            Register();
        }

        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Pairs the editor name with FileHyperlinkEdit and this repository item; each call adds an entry.
        /// </summary>
        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                typeof(FileHyperlinkEdit),
                typeof(RepositoryItemFileHyperlinkEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
