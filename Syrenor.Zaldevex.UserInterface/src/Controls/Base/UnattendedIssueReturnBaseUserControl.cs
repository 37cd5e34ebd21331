/*
 * Scan screen base control that turns each validated barcode entry into a Scanned event carrying
 * the entered text. The field is cleared and focused on load, and cleared again whenever it gains
 * focus. Tab key presses in the field are swallowed. After raising Scanned, it refocuses the
 * editor for the next scan.
 */
using System;
using DevExpress.XtraEditors;

namespace Syrenor.Zaldevex.UserInterface.Controls.Base
{
    public partial class UnattendedIssueReturnBaseUserControl : BaseUserControl
    {
        #region Event Args

        public class UnattendedIssueReturnUserControlEventArgs : EventArgs
        {
            #region Public Members

            public string Barcode { get; set; }

            #endregion
        }

        #endregion

        #region Private and Protected Members

        #region Constructors

        public UnattendedIssueReturnBaseUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void UserControl_Load(object sender, EventArgs e)
        {
            // Skipped at design time.
            if (DesignMode)
                return;
            this.BarcodeTextEdit.Text = string.Empty;
            this.BarcodeTextEdit.Focus();
        }

        private void BarcodeTextEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Tab) e.SuppressKeyPress = true;
        }

        private void BarcodeTextEdit_Enter(object sender, EventArgs e)
        {
            // Clears on every focus entry, so text from a previous scan never carries into the
            // next one.
            ClearForm();
        }

        #endregion

        #region Methods

        public void ClearForm()
        {
            this.BarcodeTextEdit.Text = string.Empty;
        }

        private void BarcodeTextEdit_ProcessBarcodeEvent(out bool cancel)
        {
            // Never cancels, so the editor's validation always succeeds. Whether the text is
            // cleared afterwards depends on its ClearAfterProcessing setting.
            cancel = false;
            OnScanned(this.BarcodeTextEdit.Text);
            this.BarcodeTextEdit.Focus();
        }

        private void OnScanned(string barcode)
        {
            // Raises nothing when no one has subscribed.
            if (this.Scanned != null)
                this.Scanned(this,
                    new UnattendedIssueReturnUserControlEventArgs {Barcode = barcode});
        }

        #endregion

        #region Event

        public event ScannedHandler Scanned;

        #endregion

        #endregion
    }
}
