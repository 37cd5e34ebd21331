/*
 * Returns the executing assembly's version number formatted as a string.
 */
using System.Reflection;

public static class VersionInfo
{
	public static string GetVersionString()
	{
		return Assembly.GetExecutingAssembly().GetName().Version.ToString();
	}
}
