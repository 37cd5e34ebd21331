/*
 * A text editor that rewrites its value through StringExtensions.InitCaps each time it validates;
 * the static constructor registers RepositoryItemInitCapsEdit first so the editor name is known.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syrenor.Lib.Controls
{
    public class InitCapsEdit : TextEdit
    {
        public InitCapsEdit()
        {
            this.Validating += new CancelEventHandler(InitCapsEdit_Validating);
        }

        static InitCapsEdit()
        {
            RepositoryItemInitCapsEdit.Register();
        }

        public override string EditorTypeName => RepositoryItemInitCapsEdit.EditorName;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemInitCapsEdit Properties => base.Properties as RepositoryItemInitCapsEdit;

        /// <summary>
        /// Never cancels validation; it only replaces the text, so focus can always leave.
        /// </summary>
        private void InitCapsEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The cast assumes the handler is attached only to TextEdit-derived senders, as the
            // constructor does.
            var vTextEdit = (TextEdit)sender;
            string sValue = vTextEdit.Text;
            vTextEdit.Text = Common.Extensions.StringExtensions.InitCaps(sValue);
        }
    }
}
