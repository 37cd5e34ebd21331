using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// Initial-capitals text repository item: the settings of a InitCapsEdit.
    /// </summary>
    [UserRepositoryItem(nameof(Register))]
    public class RepositoryItemInitCapsEdit : RepositoryItemTextEdit
    {
        public const string EditorName = "InitCapsEdit";

        static RepositoryItemInitCapsEdit()
        {
            Register();
        }

        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Pairs the editor name with InitCapsEdit and this repository item; each call adds an entry.
        /// </summary>
        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                typeof(InitCapsEdit),
                typeof(RepositoryItemInitCapsEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
