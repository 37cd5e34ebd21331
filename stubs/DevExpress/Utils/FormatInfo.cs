// Stand-in for the DevExpress FormatInfo and FormatType: how a grid column formats its cells.
using System;

namespace DevExpress.Utils
{
    /// <summary>The kind of value a format string applies to; None leaves values as they are.</summary>
    public enum FormatType
    {
        None,
        DateTime
    }

    /// <summary>A column's display format; every change is handed to the column.</summary>
    public class FormatInfo
    {
        private readonly Action changed;
        private FormatType formatType;
        private string formatString = string.Empty;

        internal FormatInfo(Action changed)
        {
            this.changed = changed;
        }

        public FormatType FormatType
        {
            get { return formatType; }
            set { formatType = value; changed(); }
        }

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value ?? string.Empty; changed(); }
        }
    }
}
