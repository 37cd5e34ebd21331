// Stand-in for the DevExpress XtraForm: a plain Form.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }
    }

    /// <summary>The form's icon.</summary>
    public class FormIconOptions
    {
        private readonly Form owner;

        internal FormIconOptions(Form owner)
        {
            this.owner = owner;
        }

        public Icon Icon
        {
            get { return owner.Icon; }
            set { owner.Icon = value; }
        }
    }
}
