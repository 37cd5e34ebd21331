// Stand-ins for the DevExpress enums DefaultBoolean, HorzAlignment and WordWrap.
namespace DevExpress.Utils
{
    /// <summary>A three-state switch: Default leaves the control's own choice.</summary>
    public enum DefaultBoolean
    {
        Default,
        False
    }

    /// <summary>Horizontal text alignment; Default leaves the control's own.</summary>
    public enum HorzAlignment
    {
        Default,
        Near,
        Center
    }

    /// <summary>Text wrapping; Default leaves the control's own.</summary>
    public enum WordWrap
    {
        Default,
        Wrap
    }
}
