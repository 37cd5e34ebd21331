using System.Reflection;

namespace Syrenor.Lib.Common
{
    /// <summary>
    /// Name and version of the running program, as the log entries report them.
    /// </summary>
    public static class App
    {
        public static string ApplicationVersion => Assembly.GetEntryAssembly()?.GetName().Version.ToString();

        public static string strApplicationName => Assembly.GetEntryAssembly()?.GetName().Name;
    }
}
