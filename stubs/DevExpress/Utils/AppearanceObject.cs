// Stand-in for the DevExpress AppearanceObject: the font and text options a control applies to its
// text.
using System;

namespace DevExpress.Utils
{
    /// <summary>Appearance of a control's text; every change is handed to the control.</summary>
    public class AppearanceObject
    {
        private readonly Action changed;
        private System.Drawing.Font font;
        private System.Drawing.Color backColor;

        internal AppearanceObject(Action changed)
        {
            this.changed = changed;
            Options = new AppearanceOptions(changed);
            TextOptions = new TextOptions(changed);
        }

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        /// <summary>The text's font; null keeps the control's own.</summary>
        public System.Drawing.Font Font
        {
            get { return font; }
            set { font = value; changed(); }
        }

        /// <summary>The back colour, used with Options.UseBackColor.</summary>
        public System.Drawing.Color BackColor
        {
            get { return backColor; }
            set { backColor = value; changed(); }
        }
    }

    /// <summary>Which parts of the appearance the control uses.</summary>
    public class AppearanceOptions
    {
        private readonly Action changed;
        private bool useTextOptions;
        private bool useBackColor;

        internal AppearanceOptions(Action changed)
        {
            this.changed = changed;
        }

        public bool UseTextOptions
        {
            get { return useTextOptions; }
            set { useTextOptions = value; changed(); }
        }

        public bool UseBackColor
        {
            get { return useBackColor; }
            set { useBackColor = value; changed(); }
        }

        /// <summary>The stand-in's controls use a font they are given whatever this says.</summary>
        public bool UseFont { get; set; }
    }

    /// <summary>Alignment and wrapping of the text.</summary>
    public class TextOptions
    {
        private readonly Action changed;
        private HorzAlignment hAlignment;
        private WordWrap wordWrap;

        internal TextOptions(Action changed)
        {
            this.changed = changed;
        }

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set { hAlignment = value; changed(); }
        }

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; changed(); }
        }
    }
}
