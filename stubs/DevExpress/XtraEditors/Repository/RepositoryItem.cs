// Stand-in for the DevExpress repository items: an editor's settings, handed to the editor that
// owns them whenever one changes.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private bool readOnly;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject(OnChanged);
        }

        internal event Action Changed;

        public virtual string EditorTypeName => "TextEdit";

        public AppearanceObject Appearance { get; }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        protected internal void OnChanged()
        {
            Changed?.Invoke();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private CharacterCasing characterCasing;
        private int maxLength;
        private bool useSystemPasswordChar;

        public RepositoryItemTextEdit()
        {
            Mask = new MaskProperties();
        }

        public CharacterCasing CharacterCasing
        {
            get { return characterCasing; }
            set { characterCasing = value; OnChanged(); }
        }

        /// <summary>The longest text the editor takes; 0 is no limit.</summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; OnChanged(); }
        }

        /// <summary>Enter validates the editor's value.</summary>
        public bool ValidateOnEnterKey { get; set; }

        /// <summary>Set, the text shows as the system's password characters.</summary>
        public bool UseSystemPasswordChar
        {
            get { return useSystemPasswordChar; }
            set { useSystemPasswordChar = value; OnChanged(); }
        }

        public MaskProperties Mask { get; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection(OnChanged);
        }

        public override string EditorTypeName => "ButtonEdit";

        public EditorButtonCollection Buttons { get; }

        /// <summary>DisableTextEditor lets the value be picked but not typed.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnChanged(); }
        }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public override string EditorTypeName => "HyperLinkEdit";

        /// <summary>A single click opens the link.</summary>
        public bool SingleClick { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection(OnChanged);
        }

        public override string EditorTypeName => "ComboBoxEdit";

        public ComboBoxItemCollection Items { get; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        RegEx
    }

    /// <summary>The input mask: the pattern (EditMask) and how to read it (MaskType).</summary>
    public class MaskProperties
    {
        public string EditMask { get; set; } = string.Empty;

        public MaskType MaskType { get; set; }
    }
}
