// Stand-in for the DevExpress BaseEdit: an editor on a TextBox whose settings (Properties) are the
// repository item registered under its EditorTypeName.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The value is the text. Enter validates when Properties.ValidateOnEnterKey is set and
    /// moves to the next control when EnterMoveNextControl is set.</summary>
    public class BaseEdit : TextBox
    {
        private ErrorProvider errorProvider;

        public BaseEdit()
        {
            Properties = CreateProperties();
            Properties.Changed += ApplyProperties;
            InitializeDefaultProperties();
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;

        /// <summary>The name the editor is registered under; it picks the type of Properties.</summary>
        public virtual string EditorTypeName => "TextEdit";

        public RepositoryItem Properties { get; }

        public virtual bool EnterMoveNextControl { get; set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = value?.ToString() ?? string.Empty; }
        }

        /// <summary>Shows the error beside the editor; empty text clears it.</summary>
        public string ErrorText
        {
            get { return errorProvider?.GetError(this) ?? string.Empty; }
            set
            {
                errorProvider = errorProvider ?? new ErrorProvider();
                errorProvider.SetError(this, value);
            }
        }

        protected virtual void InitializeDefaultProperties()
        {
        }

        /// <summary>Hands the settings to the text box.</summary>
        internal virtual void ApplyProperties()
        {
            ReadOnly = Properties.ReadOnly;
            if (Properties.Appearance.Font != null)
                Font = Properties.Appearance.Font;
            if (Properties is RepositoryItemTextEdit textItem)
            {
                CharacterCasing = textItem.CharacterCasing;
                MaxLength = textItem.MaxLength > 0 ? textItem.MaxLength : 32767;
                UseSystemPasswordChar = textItem.UseSystemPasswordChar;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>With a RegEx mask, a character typed is kept only while the text can still become
        /// a match of the mask.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || !(Properties is RepositoryItemTextEdit item) || item.Mask.MaskType != MaskType.RegEx)
                return;
            string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
            e.Handled = !RegExMask.Accepts(item.Mask.EditMask, text);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || e.KeyCode != Keys.Enter)
                return;
            if ((Properties as RepositoryItemTextEdit)?.ValidateOnEnterKey == true)
            {
                var args = new System.ComponentModel.CancelEventArgs();
                OnValidating(args);
                if (!args.Cancel)
                    OnValidated(EventArgs.Empty);
            }
            if (EnterMoveNextControl)
                Parent?.SelectNextControl(this, true, true, true, true);
        }

        /// <summary>The repository item registered under EditorTypeName, or a plain text item.</summary>
        private RepositoryItem CreateProperties()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Find(EditorTypeName, GetType().Assembly);
            return info != null ? (RepositoryItem)Activator.CreateInstance(info.PropertiesType) : new RepositoryItemTextEdit();
        }
    }

    public class TextEdit : BaseEdit
    {
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
    }

    /// <summary>A text editor with buttons along its right edge (Properties.Buttons).</summary>
    public class ButtonEdit : TextEdit
    {
        public override string EditorTypeName => "ButtonEdit";

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (!(base.Properties is RepositoryItemButtonEdit item))
                return;
            ReadOnly |= item.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            foreach (DevExpress.XtraEditors.Controls.EditorButton button in item.Buttons)
            {
                if (!Controls.Contains(button.Button))
                    Controls.Add(button.Button);
            }
        }
    }

    /// <summary>Shows its text as a link; with Properties.SingleClick a click opens it.</summary>
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            ForeColor = System.Drawing.Color.Blue;
            Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Underline);
        }

        public override string EditorTypeName => "HyperLinkEdit";

        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if ((base.Properties as RepositoryItemHyperLinkEdit)?.SingleClick == true && Text.Length > 0)
                System.Diagnostics.Process.Start(Text);
        }
    }
}
