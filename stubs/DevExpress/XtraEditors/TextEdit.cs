// Stand-in for the DevExpress TextEdit: a TextBox whose password masking is set through Properties.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The text box's settings.</summary>
    public class RepositoryItemTextEdit
    {
        private readonly TextBox owner;

        internal RepositoryItemTextEdit(TextBox owner)
        {
            this.owner = owner;
        }

        /// <summary>Set, the text shows as the system's password characters.</summary>
        public bool UseSystemPasswordChar
        {
            get { return owner.UseSystemPasswordChar; }
            set { owner.UseSystemPasswordChar = value; }
        }
    }
}
