/*
 * A DevExpress text editor for scanned barcodes whose length, mask, zero padding and digit-only
 * rule come from static settings shared by every instance. DoSetup must run before instances are
 * created, because the constructor applies max length, regex mask and a derived width only once
 * setup has been performed. While typing, KeyDown swallows non-digit keys unless letters are
 * allowed. On validation, which Enter also triggers, the text is left-padded with zeros and the
 * subscribed ProcessBarcode handlers run. The field is then cleared and refocused if a handler
 * cancels or ClearAfterProcessing is on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using Keys = System.Windows.Forms.Keys;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    ///     Summary description for BarcodeTextEdit.
    ///     This is the class we expose to the developers for consumption on the Windows form.
    /// </summary>
    [ ToolboxItem(true) ]
    // Register the component in the Toolbox.
    public class BarcodeTextEdit : TextEdit
    {
        #region Delegates

        // Simplified delegate to expose to code consumers.
        // ReSharper disable once UnusedMember.Global
        public delegate void ProcessBarcode(out bool cancel);

        #endregion

        #region Member Variables

        /// <summary>
        /// Invocation list for ProcessBarcodeEvent, built by its custom add and remove accessors.
        /// </summary>
        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private ProcessBarcode processBarcode;

        // Public settings.
        private static int barcodeMaxLen;
        /// <summary>
        /// Minimum length: shorter non-empty input is left-padded with '0' to this length before
        /// the handlers run.
        /// </summary>
        private static int barcodeZeroesLen;
        private static string barcodeEditMask;
        /// <summary>
        /// When false, KeyDown suppresses any key that is not a digit on the main row or the
        /// keypad.
        /// </summary>
        private static bool barcodeAllowAlpha;
        /// <summary>
        /// Set by DoSetup. Until then, constructors skip the length, mask and width settings.
        /// </summary>
        private static bool setupPerformed;

        [ DebuggerBrowsable(DebuggerBrowsableState.Never) ] private bool clearAfterProcessing;

        #endregion

        #region Constructors

        static BarcodeTextEdit()
        {
            // Runs once, before the first instance is constructed, so the registration is in place
            // before any constructor reads Properties.
            RepositoryItemBarcodeTextEdit.RegisterBarcodeTextEdit();
        }

        public BarcodeTextEdit()
        {
            this.KeyDown += input_KeyDown;
            // After any entry, immediately validate.
            Validating += input_Validating;
            // Pressing Enter then raises validation, which runs OnProcessBarcodeEvent.
            this.Properties.ValidateOnEnterKey = true;

            this.ClearAfterProcessing = false;

            // Without a prior DoSetup, the editor keeps the default max length, no mask and its
            // default width.
            if (!setupPerformed) return;
            this.Properties.MaxLength = barcodeMaxLen;
            if (!string.IsNullOrEmpty(barcodeEditMask))
            {
                this.Properties.Mask.EditMask = barcodeEditMask;
                // The stored mask is applied as a regular-expression mask. A null or empty mask
                // leaves masking off.
                this.Properties.Mask.MaskType = MaskType.RegEx;
            }

            // Width is 15 pixels per allowed character, clamped to 97..239. Max length 13 gives
            // 195; 5 gives 75, raised to 97; 20 gives 300, lowered to 239.
            this.Width = 15 * barcodeMaxLen;
            if (this.Width < 97) this.Width = 97;
            if (this.Width > 239) this.Width = 239;
        }

        #endregion

        #region Public Members

        public event ProcessBarcode ProcessBarcodeEvent
        {
            add => this.processBarcode =
                (ProcessBarcode) Delegate.Combine(this.processBarcode, value);
            remove => this.processBarcode =
                (ProcessBarcode) Delegate.Remove(this.processBarcode, value);
        }

        /// <summary>
        /// Stores the settings in static fields, so they apply to every BarcodeTextEdit constructed
        /// afterwards. Existing instances keep their earlier length, mask and width. The alpha rule
        /// and zero padding are read on each key press and validation, so those change for existing
        /// instances too.
        /// </summary>
        public static void DoSetup(int barcodeMaxLen, int barcodeZeroesLen, string barcodeEditMask,
            bool barcodeAllowAlpha)
        {
            BarcodeTextEdit.barcodeMaxLen = barcodeMaxLen;
            BarcodeTextEdit.barcodeZeroesLen = barcodeZeroesLen;
            BarcodeTextEdit.barcodeEditMask = barcodeEditMask;
            BarcodeTextEdit.barcodeAllowAlpha = barcodeAllowAlpha;
            setupPerformed = true;
        }

        public override string EditorTypeName => nameof(BarcodeTextEdit);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        // ReSharper disable once RedundantOverriddenMember
        public new RepositoryItemBarcodeTextEdit Properties =>
            (RepositoryItemBarcodeTextEdit) base.Properties;

        public bool ClearAfterProcessing
        {
            get => this.clearAfterProcessing;
            set => this.clearAfterProcessing = value;
        }

        /// Enter key behaves like Tab.
        [ Browsable(false) ]
        public override bool EnterMoveNextControl
        {
            // The getter returns true whatever the setter stored, so Enter always moves focus to
            // the next control.
            get => true;
            set => base.EnterMoveNextControl = value;
        }

        #endregion

        #region Event Handlers

        // Validate.
        private void input_Validating(object sender, CancelEventArgs e)
        {
            // A cancel from the handlers also cancels validation, which keeps focus in the editor.
            OnProcessBarcodeEvent(out var cancel);
            e.Cancel = cancel;
        }

        private void input_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter, Backspace, Delete and Ctrl+C/V/X always pass through, even when only digits
            // are allowed.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Back ||
                e.KeyCode == Keys.Delete || e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.V ||
                                                          e.KeyCode == Keys.X))
                return;

            // Key codes 48-57 are the main-row digits and 96-105 the keypad digits. When letters
            // are not allowed, any other key press is swallowed.
            if (!barcodeAllowAlpha && ((int) e.KeyCode < 48 || (int) e.KeyCode > 57) &&
                ((int) e.KeyCode < 96 || (int) e.KeyCode > 105))
                e.SuppressKeyPress = true;
        }

        #endregion

        #region Methods

        // Our custom validation to expose to developers for usage.
        protected virtual void OnProcessBarcodeEvent(out bool cancel)
        {
            cancel = false;
            // Empty input is not processed: cancel stays false and no handler runs.
            if (string.IsNullOrEmpty(this.Text)) return;
            // Example: with barcodeZeroesLen 8, "123" becomes "00000123". Text already that long
            // or longer is unchanged.
            if (this.Text.Length < barcodeZeroesLen)
                this.Text = this.Text.PadLeft(barcodeZeroesLen, '0');
            // With several subscribers, the cancel value left is the one set by the last handler
            // called.
            this.processBarcode?.Invoke(out cancel);
            // Clearing and refocusing leaves an empty field ready for the next scan.
            if (this.ClearAfterProcessing || cancel)
            {
                Text = string.Empty;
                Focus();
            }
        }

        #endregion
    }
}
