// Stand-in for the DevExpress AppearanceObject: the text options a control applies to its text.
using System;

namespace DevExpress.Utils
{
    /// <summary>Appearance of a control's text; every change is handed to the control.</summary>
    public class AppearanceObject
    {
        internal AppearanceObject(Action changed)
        {
            Options = new AppearanceOptions(changed);
            TextOptions = new TextOptions(changed);
        }

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }
    }

    /// <summary>Which parts of the appearance the control uses.</summary>
    public class AppearanceOptions
    {
        private readonly Action changed;
        private bool useTextOptions;

        internal AppearanceOptions(Action changed)
        {
            this.changed = changed;
        }

        public bool UseTextOptions
        {
            get { return useTextOptions; }
            set { useTextOptions = value; changed(); }
        }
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
