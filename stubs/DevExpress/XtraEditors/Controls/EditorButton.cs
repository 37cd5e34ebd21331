// Stand-ins for the DevExpress editor parts in XtraEditors.Controls: editor buttons, combo box
// items, border and text-edit styles, display-text events and grid navigator buttons.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        Default,
        MiddleCenter
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Minus
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }

    public enum BorderStyles
    {
        Default,
        NoBorder
    }

    /// <summary>A button shown at the editor's right edge with its caption and tool tip.</summary>
    public class EditorButton
    {
        private static readonly ToolTip ToolTips = new ToolTip();

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
        {
            Kind = kind;
            Tag = tag;
            Button = new Button
            {
                Text = caption,
                Image = image,
                Enabled = enabled,
                Visible = visible,
                Dock = isLeft ? DockStyle.Left : DockStyle.Right,
                Cursor = Cursors.Default
            };
            Button.Width = width > 0 ? width : TextRenderer.MeasureText(caption ?? string.Empty, Button.Font).Width + 10;
            ToolTips.SetToolTip(Button, toolTip);
        }

        public ButtonPredefines Kind { get; }

        public object Tag { get; set; }

        internal Button Button { get; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        private readonly Action changed;

        internal EditorButtonCollection(Action changed)
        {
            this.changed = changed;
        }

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Add(button);
            changed();
        }
    }

    /// <summary>The items of a combo box editor; the editor shows them after EndUpdate.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        private readonly Action changed;
        private int updating;

        internal ComboBoxItemCollection(Action changed)
        {
            this.changed = changed;
        }

        public void BeginUpdate()
        {
            updating++;
        }

        public void EndUpdate()
        {
            if (--updating == 0)
                changed();
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            if (updating == 0)
                changed();
        }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>Asks for the text shown for Value; the handler sets DisplayText.</summary>
    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }

        public string DisplayText { get; set; }
    }

    public class NavigatorButtonBase
    {
        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;
    }

    public class NavigatorCustomButton : NavigatorButtonBase
    {
        public object Tag { get; set; }
    }
}

namespace DevExpress.Utils
{
    /// <summary>A key combination that presses an editor button.</summary>
    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    /// <summary>An editor button's own appearance; the stand-in's buttons keep the default look.</summary>
    public class SerializableAppearanceObject
    {
    }

    /// <summary>A rich tool tip; the stand-in shows plain tool tips only.</summary>
    public class SuperToolTip
    {
    }
}
