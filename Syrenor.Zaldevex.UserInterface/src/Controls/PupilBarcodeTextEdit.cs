using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Syrenor.Lib.Common.Helpers;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// Barcode text box
    /// </summary>
    [ToolboxItem(true)]
    public class PupilBarcodeTextEdit : TextEdit
    {
        /// <summary>
        /// Raises a barcode may need processing
        /// </summary>
        /// <param name="cancel"></param>
        public delegate void ProcessBarcode(out bool cancel);

        /// <summary>
        /// Subscribers are held in this field and invoked from OnProcessBarcodeEvent; the accessors
        /// below update it without a lock.
        /// </summary>
        private ProcessBarcode _processBarcodeEvent;
        /// <summary>
        /// These settings are static, so DoSetup applies to every instance created afterwards;
        /// instances built before it keep the defaults.
        /// </summary>
        private static int _barcodeMaxLen;
        private static int _barcodeZeroesLen;
        private static string _barcodeEditMask;
        private static bool _barcodeAllowAlpha;
        private static bool _setupDone;

        // ReSharper disable once EmptyStaticConstructor
        static PupilBarcodeTextEdit()
        {
            // do not remove this static constructor
            RepositoryItemPupilBarcodeTextEdit.RegisterPupilBarcodeTextEdit();
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public PupilBarcodeTextEdit()
        {
            // exit if in the designer
            if (DesignModeHelper.IsInDesignMode(this))
            {
                // In the designer no handlers, mask or length are applied, so the control stays
                // inert on a form surface.
                return;
            }
            // register events handlers

            EditValueChanged += OnEditValueChanged;
            KeyDown += OnKeyDown;
            Validating += OnValidating;

            // setup
            Properties.ValidateOnEnterKey = true;
            // Callers that want the box emptied after each scan must set this after construction;
            // it defaults to keeping the text.
            ClearAfterProcessing = false;

            // exit if setup has not been done
            if (!_setupDone)
            {
                // Without DoSetup, MaxLength and the mask are left at the editor's defaults,
                // although padding and key filtering still read the static zero values.
                return;
            }

            // MaxLength is applied before the mask, so a mask of any kind never raises the limit
            // set here.
            Properties.MaxLength = _barcodeMaxLen;
            if (!string.IsNullOrEmpty(_barcodeEditMask))
            {
                Properties.Mask.EditMask = _barcodeEditMask;
                // The mask type is set only when a mask string is given, so an empty or null mask
                // leaves free text input.
                Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            }
        }

        /// <summary>
        /// Event raised when a barcode may need processing
        /// </summary>
        public event ProcessBarcode ProcessBarcodeEvent
        {
            add
            {
                // Compare-and-swap loop: the combined delegate is stored only if the field still
                // holds the value read, otherwise it retries with the newer value.
                ProcessBarcode handler = _processBarcodeEvent;
                ProcessBarcode comparand;
                do
                {
                    comparand = handler;
                    ProcessBarcode value2 = (ProcessBarcode)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _processBarcodeEvent, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                // Same retry pattern as add; removing a handler that was never added leaves the
                // list unchanged.
                ProcessBarcode handler = _processBarcodeEvent;
                ProcessBarcode comparand;
                do
                {
                    comparand = handler;
                    ProcessBarcode value2 = (ProcessBarcode)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _processBarcodeEvent, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Do Setup
        /// </summary>
        /// <param name="barcodeMaxLen"></param>
        /// <param name="barcodeZeroesLen"></param>
        /// <param name="barcodeEditMask"></param>
        /// <param name="barcodeAllowAlpha"></param>
        public static void DoSetup(int barcodeMaxLen, int barcodeZeroesLen, string barcodeEditMask, bool barcodeAllowAlpha)
        {
            _barcodeMaxLen = barcodeMaxLen;
            _barcodeZeroesLen = barcodeZeroesLen;
            _barcodeEditMask = barcodeEditMask;
            _barcodeAllowAlpha = barcodeAllowAlpha;
            // Set last so that constructors only use the values once all four have been stored.
            _setupDone = true;
        }

        /// <summary>
        /// Editor type name
        /// </summary>
        public override string EditorTypeName => RepositoryItemBarcodeTextEdit.EditorName;

        /// <summary>
        /// Repository item barcode text edit properties
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemBarcodeTextEdit Properties => (RepositoryItemBarcodeTextEdit)base.Properties;

        /// <summary>
        /// Clear the text box when a barcode is processed
        /// </summary>
        public bool ClearAfterProcessing { get; set; }

        /// <summary>
        /// Always move to the next control on Enter key
        /// </summary>
        [Browsable(false)]
        public override bool EnterMoveNextControl { get => true; set => base.EnterMoveNextControl = value; }


        /// <summary>
        /// Event handler for when the Edit value changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEditValueChanged(object sender, EventArgs e)
        {
            var text = Text;
        }

        /// <summary>
        /// Event handler for when leaving the object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        // ReSharper disable once UnusedMember.Local
        private void OnValidating(object sender, CancelEventArgs e)
        {
            // exit if no barcode text
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }

            // Short codes are padded on the left with zeroes, e.g. "42" with a zeroes length of 6
            // becomes "000042"; longer codes and a zero length are left as they are.
            if (Text.Length < _barcodeZeroesLen)
            {
                Text = Text.PadLeft(_barcodeZeroesLen, '0');
            }
            // Subscribers see the padded text, and any of them may set cancel to reject it.
            OnProcessBarcodeEvent(out var cancel);
            if (ClearAfterProcessing || cancel)
            {
                Text = string.Empty;
                // Focus is kept in the box so the next scan can go straight in after a clear.
                Focus();
            }
        }

        /// <summary>
        /// Event handler for when a key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // always allow

            if (e.KeyCode == Keys.Return ||
                e.KeyCode == Keys.Back ||
                e.KeyCode == Keys.Delete ||
                e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.V || e.KeyCode == Keys.X))
            {
            }
            else
            {
                // if alpha is not allowed and a non-numeric key is pressed
                if (!_barcodeAllowAlpha && !(e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 || e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
                {
                    // Only the main-row and keypad digits get through; letters, space and
                    // punctuation keys are dropped when alpha is not allowed.
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// On Process Barcode Event
        /// </summary>
        /// <param name="cancel"></param>
        protected virtual void OnProcessBarcodeEvent(out bool cancel)
        {
            cancel = false;
            // With no subscribers cancel stays false; with several, only the last handler's cancel
            // value is returned.
            _processBarcodeEvent?.Invoke(out cancel);
        }
    }
}
