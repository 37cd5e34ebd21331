/*
 * A hyperlink editor for e-mail addresses: double-clicking a non-empty value hands a mailto link
 * to the shell, and Validating rejects text that fails three simple shape checks. It registers
 * RepositoryItemEmailEdit in its static constructor, and single-click activation is switched off
 * both in the constructor and when default properties are set.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Syrenor.Lib.Controls
{
    public class EmailEdit : HyperLinkEdit
    {
        static EmailEdit()
        {
            RepositoryItemEmailEdit.Register();
        }

        public EmailEdit()
        {
            this.DoubleClick += new EventHandler(EmailEdit_DoubleClick);
            this.Validating += new CancelEventHandler(EmailEdit_Validating);
            this.Properties.SingleClick = false;
        }

        protected override void InitializeDefaultProperties()
        {
            base.InitializeDefaultProperties();
            // Repeated here because the base call can reset defaults; this keeps activation on
            // double-click only.
            this.Properties.SingleClick = false;
        }

        public override string EditorTypeName => RepositoryItemEmailEdit.EditorName;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemEmailEdit Properties => base.Properties as RepositoryItemEmailEdit;

        private void EmailEdit_DoubleClick(object sender, EventArgs e)
        {
            if ((this.Text != ""))
            {
                // Process.Start hands the mailto link to the default mail handler.
                Process.Start("mailto:" + this.Text);
            }
        }

        private void EmailEdit_Validating(object sender, CancelEventArgs e)
        {
            // An empty value is accepted; only non-empty text is checked.
            if ((string.IsNullOrEmpty(this.Text))) { return; }

            if ((!this.Text.Contains("@")))
            {
                e.Cancel = true;
                base.ErrorText = "Invalid email";
                return;
            }

            // se c'è almeno un "@" prende la stringa successiva e vede se trova ".", altrimenti esce.
            if ((!this.Text.Substring(this.Text.IndexOf("@")).Contains(".")))
            {
                e.Cancel = true;
                base.ErrorText = "Invalid email";
                return;
            }

            // se l' ultimo carattere è un "." esce.
            if ((this.Text.EndsWith(".")))
            {
                e.Cancel = true;
                base.ErrorText = "Invalid email";
                return;
            }
        }
    }
}
