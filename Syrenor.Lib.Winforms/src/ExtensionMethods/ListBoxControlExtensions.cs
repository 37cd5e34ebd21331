using DevExpress.XtraEditors;

namespace Syrenor.Lib.Winforms.ExtensionMethods {
    public static class ListBoxControlExtensions {
        /// <summary>
        /// Returns index of item with specified value
        /// </summary>
        /// <typeparam name="T">type of parammeter (must be the same as type of selectvalue on listbox item)</typeparam>
        /// <param name="listBox">Base listbox control</param>
        /// <param name="value">value of item</param>
        /// <returns>Index of item with specified value or -1 if not found</returns>
        public static int GetIndexUsingValue<T>(this ListBoxControl listBox, T value) {
            int iResult = -1;

            // The first match wins. Values are compared by their ToString text, so the int 1
            // matches an item value "1". A null value matches only an item whose value is null.
            for (int i = 0; i < listBox.ItemCount; i++) {
                var itemValue = listBox.GetItemValue(i);

                if ((value == null) && (itemValue != null)) {
                    continue;
                }

                if ((value != null) && (itemValue == null)) {
                    continue;
                }

                if ((value != null) && (value.ToString() != itemValue.ToString())) {
                    continue;
                }

                iResult = i; break;
            }

            return iResult;
        }
    }
}
