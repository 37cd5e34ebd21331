using System.IO;
using System.Reflection;

/// <summary>
/// Loads an assembly that this assembly carries as an embedded resource named after it.
/// </summary>
internal static class EmbeddedAssemblyLoader
{
    /// <summary>
    /// Returns null when no resource of that name is embedded.
    /// </summary>
    internal static Assembly Load(string name)
    {
        using (var stream = typeof(EmbeddedAssemblyLoader).Assembly.GetManifestResourceStream(name + ".dll"))
        {
            if (stream == null)
            {
                return null;
            }

            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return Assembly.Load(buffer.ToArray());
        }
    }
}
