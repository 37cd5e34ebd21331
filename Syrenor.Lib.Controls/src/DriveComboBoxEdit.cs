/*
 * A read-only combo box listing the machine's logical drives: the constructor fills the item list
 * once from Directory.GetLogicalDrives, then disables free typing.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.Drawing.Design;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Syrenor.Lib.Controls
{
    public class DriveComboBoxEdit : DevExpress.XtraEditors.ComboBoxEdit
    {
        public DriveComboBoxEdit()
        {
            // The list is filled only here, so drives attached later are not shown on an existing
            // instance.
            this.PopulateDrives();
            ((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)this.Properties).TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        private void PopulateDrives()
        {
            ComboBoxItemCollection Items = (ComboBoxItemCollection)this.Properties.Items;
            try
            {
                // BeginUpdate and EndUpdate batch the adds into one list refresh.
                Items.BeginUpdate();
                foreach (string Drive in Directory.GetLogicalDrives())
                    Items.Add(new string(Drive.ToCharArray()));
                Items.EndUpdate();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
