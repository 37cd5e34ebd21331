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
		/// Indexed by the KnownFolder value, so the enum order must follow this array and every
		/// value must stay within its eleven entries.
		/// </summary>
		private static readonly string[] _riskGuidsString = 
		{
			"DEE7A38E-9117-4FD3-AC38-56E419BADA24", 
			"DBBF2968-BD92-4062-A7CC-13F01FF7B430",
			"187299D5-21D1-4BE3-9DA3-58B388A7C5E9",
			"D3D182A7-403B-4941-8AB3-1F4929822A3C",
			"D9A9403D-FC15-4C28-AEF9-A3B858C7AE96",
			"6A107142-6A43-4285-97D7-C9847E0A3881",
			"F3BE6C30-18EF-40B8-A49D-32C3A8B1F060",
			"7D96D3A9-2EA0-48DC-9D53-23E6067F49B8",
			"4A3424D5-ABF3-4FA7-A10D-7BC004B691FD",
			"CA6F2B75-74E2-40F1-A7B4-E306E8C0A16B",
			"9F416084-A4B4-432D-B02A-9AE4F51EE937",
		};

		public static string GetPath( KnownFolder knownFolder ) {
			var path = GetPath( knownFolder, false );
			return path;
		}

		public static string GetPath( KnownFolder knownFolder, bool defaultUser ) {
			// 0x00004000 is KF_FLAG_DONT_VERIFY, so a path is returned even if the folder does not
			// exist yet.
			var path = SHGetKnownFolderPath( knownFolder, 0x00004000, defaultUser );
			return path;
		}

		private static string SHGetKnownFolderPath( KnownFolder knownFolder, uint flags, bool defaultUser ) {
			IntPtr outPath;

			// A token of -1 asks for the Default User path, and 0 asks for the current user.
			var hResult = SHGetKnownFolderPath( new Guid( _riskGuidsString[ ( int ) knownFolder ] ), flags, new IntPtr( defaultUser ? -1 : 0 ), out outPath );
			string result;
			// A negative HRESULT means failure and is turned into an ExternalException that
			// carries the code.
			if ( hResult >= 0 ) {
				// The shell allocates this string with CoTaskMemAlloc, and the caller must free it
				// with Marshal.FreeCoTaskMem.
				result = Marshal.PtrToStringUni( outPath );
			}
			else {
				throw new ExternalException( "Unable to retrieve the known folder path.", hResult );
			}

			return result;
		}
	}
}
