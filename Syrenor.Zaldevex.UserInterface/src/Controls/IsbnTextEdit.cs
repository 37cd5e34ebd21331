/*
 * A digit-only text editor for ISBNs, limited to 13 characters, that runs ProcessIsbn handlers
 * when validated. Validation, which Enter also raises, skips empty text and text unchanged since
 * the last accepted value, so the same entry is not processed twice in a row. If a handler reports
 * reset, the field is cleared and refocused; otherwise the text becomes the new last accepted
 * value. Unlike BarcodeTextEdit, it has no static setup, zero padding or letter option.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Keys = System.Windows.Forms.Keys;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    ///     Summary description for IsbnTextEdit.
    /// </summary>
    [ToolboxItem(true)] // Register the component in the Toolbox.
    public class IsbnTextEdit : TextEdit
    {
        #region Delegates

        // Simplified delegate to expose to code consumers.
        // ReSharper disable once UnusedMember.Global
        public delegate void ProcessIsbn(out bool cancel);

        #endregion

        #region Member Variables

        /// <summary>
        /// Last text accepted by validation. It starts empty and is not updated when a handler
        /// resets.
        /// </summary>
        private string oldText = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] ProcessIsbn processIsbn;

        #endregion

        #region Constructors

        static IsbnTextEdit()
        {
            RepositoryItemISBNTextEdit.RegisterIsbnTextEdit();
        }

        public IsbnTextEdit()
        {
            base.EditValueChanged += input_EditValueChanged;
            this.KeyDown += input_KeyDown;
            // After any entry, immediately validate.
            Validating += input_Validating;
            this.Properties.ValidateOnEnterKey = true;
            // 13 matches the length of a 13-digit ISBN. Shorter input is passed to the handlers as
            // it is, without padding.
            this.Properties.MaxLength = 13;
        }

        #endregion

        #region Public Members

        public event ProcessIsbn ProcessIsbnEvent
        {
            add => this.processIsbn =
                (ProcessIsbn) Delegate.Combine(this.processIsbn, value);
            remove => this.processIsbn =
                (ProcessIsbn) Delegate.Remove(this.processIsbn, value);
        }

        public override string EditorTypeName => nameof(BarcodeTextEdit);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemBarcodeTextEdit Properties =>
            (RepositoryItemBarcodeTextEdit) base.Properties;

        /// Enter key behaves like Tab.
        [Browsable(false)]
        public override bool EnterMoveNextControl
        {
            // Always true whatever was assigned, so Enter moves focus to the next control.
            get => true;
            set => base.EnterMoveNextControl = value;
        }

        #endregion

        #region Event Handlers

        private void input_EditValueChanged(object sender, EventArgs e)
        {
            var dummy = this.Text;
        }

        // Validate.
        private void input_Validating(object sender, CancelEventArgs e)
        {
            // Example: after text A is accepted, validating A again runs no handler. A reset
            // leaves oldText unchanged, so re-entering a rejected value is processed again.
            if (string.IsNullOrEmpty(this.Text) || this.Text == this.oldText) return;
            OnProcessIsbnEvent(out var reset);
            if (reset)
            {
                Text = string.Empty;
                Focus();
            }
            else
                this.oldText = this.Text;
        }

        private void input_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter, Backspace, Delete and Ctrl+C/V/X pass through. Keys.Enter needs no separate
            // check because it has the same value as Keys.Return.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete || e.Control &&
                (e.KeyCode == Keys.C || e.KeyCode == Keys.V || e.KeyCode == Keys.X))
                return;
            // Only main-row digits (48-57) and keypad digits (96-105) pass; every other key press
            // is suppressed.
            if (((int) e.KeyCode < 48 || (int) e.KeyCode > 57) && ((int) e.KeyCode < 96 || (int) e.KeyCode > 105))
                e.SuppressKeyPress = true;
        }

        #endregion

        #region Methods

        // Our custom validation to expose to developers for usage.
        protected virtual void OnProcessIsbnEvent(out bool cancel)
        {
            cancel = false;
            // With no subscribers, cancel stays false. With several, the value set by the last
            // handler called remains.
            this.processIsbn?.Invoke(out cancel);
        }

        #endregion
    }
}
