using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// Upper-case text repository item: the settings of a CapsEdit.
    /// </summary>
    [UserRepositoryItem(nameof(Register))]
    public class RepositoryItemCapsEdit : RepositoryItemTextEdit
    {
        public const string EditorName = "CapsEdit";

        static RepositoryItemCapsEdit()
        {
            Register();
        }

        public override string EditorTypeName => EditorName;

        /// <summary>
        /// Pairs the editor name with CapsEdit and this repository item; each call adds an entry.
        /// </summary>
        public static void Register()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                EditorName,
                typeof(CapsEdit),
                typeof(RepositoryItemCapsEdit),
                typeof(DevExpress.XtraEditors.ViewInfo.TextEditViewInfo),
                new TextEditPainter(),
                true));
        }
    }
}
