using System.Resources;

namespace Syrenor.Lib.Controls
{
    /// <summary>
    /// The library's text resources (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        internal static readonly ResourceManager RM = new ResourceManager("Syrenor.Lib.Controls.Resources", typeof(Resources).Assembly);
    }
}
