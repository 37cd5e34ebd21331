// Stand-in for the DevExpress LookUpEdit: a drop-down list whose EditValue is the item picked.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LookUpEdit : ComboBox
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>The item picked; null when none is.</summary>
        public object EditValue
        {
            get { return SelectedItem; }
            set { SelectedItem = value; }
        }
    }
}
