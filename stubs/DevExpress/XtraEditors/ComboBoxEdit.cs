// Stand-in for the DevExpress ComboBoxEdit: a ComboBox listing Properties.Items; with
// TextEditStyle DisableTextEditor an item can be picked but no text typed.
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Changed += ApplyProperties;
        }

        public RepositoryItemComboBox Properties { get; }

        private void ApplyProperties()
        {
            DropDownStyle = Properties.TextEditStyle == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            if (!Items.Cast<object>().SequenceEqual(Properties.Items))
            {
                Items.Clear();
                Items.AddRange(Properties.Items.ToArray());
            }
        }
    }
}
