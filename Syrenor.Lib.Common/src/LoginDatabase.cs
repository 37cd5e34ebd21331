/*
 * Holds a database name, server name and application title, set together through the constructor
 * or one at a time through properties, with no validation.
 */
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Syrenor.Lib.Common
{
	public class LoginDatabase
	{

		public LoginDatabase()
		{
		}

		/// <summary>
		/// The parameterless constructor leaves all three values null.
		/// </summary>
		public LoginDatabase(string psDatabaseName, string psServerName, string psAppTitle)
		{
			_psDatabaseName = psDatabaseName;
			_psServerName = psServerName;
			_psAppTitle = psAppTitle;
		}

        private string _psDatabaseName;
        public string DatabaseName
		{
			get {
				return _psDatabaseName;
				}
			set {
				_psDatabaseName = value;
				}
		}

		private string _psServerName;
		public string ServerName
		{
			get {
				return _psServerName;
			}
			set {
				_psServerName = value;
				}
		}

		private string _psAppTitle;
		public string AppTitle
		{
			get {
				return _psAppTitle;
				}
			set {
				_psAppTitle = value;
				}
		}

	}
}
