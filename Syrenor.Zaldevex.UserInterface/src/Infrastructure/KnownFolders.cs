/*
 * Resolves known-folder paths through the Shell32 SHGetKnownFolderPath API. The KnownFolder value,
 * cast to int, indexes the GUID table, and that GUID, a fixed flag value and a user token go to
 * the native call. A success HRESULT yields the path as a string, and a failure becomes an
 * ExternalException.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrenor.Zaldevex.UserInterface.Infrastructure
{
	// https://learn.microsoft.com/en-us/windows/win32/shell/knownfolderid 

	public static class KnownFolders
	{
		[DllImport( "Shell32.dll" )]
		private static extern int SHGetKnownFolderPath( [MarshalAs( UnmanagedType.LPStruct )] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr pszPath );

		/// <summary>
		/// Position matters: each entry is reached through the int value of a KnownFolder, so a
		/// value from 11 up has no entry and raises an index error.
		/// </summary>
		private static readonly string[] _riskGuidsString = 
		{
			"56784854-C6CB-462B-8169-88E350ACB882", 
			"B4BFCC3A-DB2C-424C-B029-7FE99A87C641",
			"FDD39AD0-238F-46AF-ADB4-6C85480369C7",
			"374DE290-123F-4565-9164-39C4925E467B",
			"1777F761-68AD-4D8A-87BD-30B759FA33DD",
			"BFB9D5E0-C6A9-404C-B2B2-AE6DB6AF4968",
			"4BD8D571-6D19-48D3-BE97-422220080E43",
			"33E28130-4E1E-4676-835A-98395C3BC3BB",
			"4C5C32FF-BB9D-43B0-B5B4-2D72E54EAAA4",
			"7D1D3A04-DEBB-4115-95CF-2F29DA2920DA",
			"18989B1D-99B5-455B-841C-AB7C74E4DDFC",
		};

		/// <summary>
		/// Resolves the folder for the current user, not the default user.
		/// </summary>
		public static string GetPath( KnownFolder knownFolder ) {
			var path = GetPath( knownFolder, false );
			return path;
		}

		public static string GetPath( KnownFolder knownFolder, bool defaultUser ) {
			// The flag 0x00004000 is passed unchanged on every call.
			var path = SHGetKnownFolderPath( knownFolder, 0x00004000, defaultUser );
			return path;
		}

		private static string SHGetKnownFolderPath( KnownFolder knownFolder, uint flags, bool defaultUser ) {
			IntPtr outPath;

			// The token argument is -1 when defaultUser is true and 0 otherwise.
			var hResult = SHGetKnownFolderPath( new Guid( _riskGuidsString[ ( int ) knownFolder ] ), flags, new IntPtr( defaultUser ? -1 : 0 ), out outPath );
			string result;
			// A negative HRESULT is a failure; zero and positive values count as success.
			if ( hResult >= 0 ) {
				result = Marshal.PtrToStringUni( outPath );
			}
			else {
				// The HRESULT is kept as the exception's error code so callers can inspect it.
				throw new ExternalException( "Unable to retrieve the known folder path.", hResult );
			}

			return result;
		}
	}
}
