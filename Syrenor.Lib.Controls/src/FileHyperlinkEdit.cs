/*
 * A hyperlink editor that holds a file path and opens it with the shell: double-click calls the
 * static OpenDocument, which other code can also call with any value. Default properties switch
 * activation to double-click and add two editor buttons. The editor is registered through
 * RepositoryItemFileHyperlinkEdit in the static constructor.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Syrenor.Lib.Controls
{
    public class FileHyperlinkEdit : HyperLinkEdit
    {
        static FileHyperlinkEdit()
        {
            RepositoryItemFileHyperlinkEdit.Register();
        }

        public FileHyperlinkEdit()
        {
            this.DoubleClick += new EventHandler(FileHyperlinkEdit_DoubleClick);
            this.Properties.SingleClick = false;
        }

        protected override void InitializeDefaultProperties()
        {
            base.InitializeDefaultProperties();
            // Buttons are added here, with the other defaults, rather than in the constructor.
            this.Properties.SingleClick = false;
            this.Properties.Buttons.AddRange(new EditorButton[]{
            new EditorButton(ButtonPredefines.Minus, "Open", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), "Open File", null, null, true),
            new EditorButton(ButtonPredefines.Close, $"{Resources.RM.GetString("EDIT_BUTTON_INFO")}", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), "File Documento di interni", null, null, true)
       });
        }

        public override string EditorTypeName
        {
            get
            {
                // A literal string; it has to equal the name the repository item registers for
                // this editor to be paired with it.
                return "FileHyperlinkEdit";
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemFileHyperlinkEdit Properties => base.Properties as RepositoryItemFileHyperlinkEdit;

        private void FileHyperlinkEdit_DoubleClick(object sender, EventArgs e)
        {
            OpenDocument(this.EditValue);
        }

        /// <summary>
        /// Null, empty or missing paths show a warning box and return without throwing; an existing
        /// path is opened with its associated program via Process.Start.
        /// </summary>
        public static void OpenDocument(object value)
        {
            string sValue = string.Empty;
            // A null value becomes an empty string, so it takes the "no file specified" branch.
            if ((value != null))
                sValue = value.ToString();
            if (string.IsNullOrEmpty(sValue))
            {
                MessageBox.Show("Non è stato specificato alcun file", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if ((!File.Exists(sValue)))
            {
                MessageBox.Show(string.Format("Il File \"{0}\" Non esiste", sValue), "Ricerca file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Process.Start(sValue);
        }
    }
}
