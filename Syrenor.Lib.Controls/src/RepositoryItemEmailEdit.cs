using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// E-mail address repository item: the settings of a EmailEdit.
    /// </summary>
    [UserRepositoryItem(nameof(Register))]
    public class RepositoryItemEmailEdit : RepositoryItemHyperLinkEdit
    {
        public const string EditorName = "EmailEdit";

        static RepositoryItemEmailEdit()
        {
            Register();
        }

        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Pairs the editor name with EmailEdit and this repository item; each call adds an entry.
        /// </summary>
        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                typeof(EmailEdit),
                typeof(RepositoryItemEmailEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
