// Stand-in for the DevExpress ListBoxControl: a ListBox whose item values follow ValueMember.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ListBoxControl : ListBox
    {
        public int ItemCount => Items.Count;

        /// <summary>The item's ValueMember value, or the item itself when ValueMember is empty.</summary>
        public object GetItemValue(int index)
        {
            return FilterItemOnProperty(Items[index], ValueMember);
        }
    }
}
