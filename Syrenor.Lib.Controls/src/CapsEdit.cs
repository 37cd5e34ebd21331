/*
 * A text editor that uppercases input: the static constructor registers RepositoryItemCapsEdit
 * before any instance exists, and each new instance sets upper character casing on its repository
 * item.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Syrenor.Lib.Controls
{
    public class CapsEdit : TextEdit
    {
        private RepositoryItemTextEdit _textEditItem;

        static CapsEdit()
        {
            // Runs once per type, before the first instance is built, so the editor name is known
            // when Properties is first used.
            RepositoryItemCapsEdit.Register();
        }

        public CapsEdit()
        {
            this.Properties.CharacterCasing = CharacterCasing.Upper;
        }

        internal virtual RepositoryItemTextEdit TextEditItem
        {
            get
            {
                return _textEditItem;
            }
            // Synchronized locks on this instance, so concurrent setter calls run one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _textEditItem = value;
            }
        }

        /// <summary>
        /// Must equal the registered repository name so the editor and its RepositoryItemCapsEdit
        /// are paired.
        /// </summary>
        public override string EditorTypeName => RepositoryItemCapsEdit.EditorName;

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RepositoryItemCapsEdit Properties => base.Properties as RepositoryItemCapsEdit;
    }
}
