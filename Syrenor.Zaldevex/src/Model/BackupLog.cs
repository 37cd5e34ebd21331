#region Includes

using System;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// To track application backups
/// </summary>
public class BackupLog
{
		#region Model Properties

		/// <summary>
		/// Hidden from the debugger so only the properties show when an instance is inspected.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long id;
		/// <summary>
		/// Not nullable: an entry whose date was never set holds DateTime.MinValue.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime date;
		/// <summary>
		/// Holds one of the BackupLogType constants below, although nothing here enforces that.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string type;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string action;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string userId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string comments;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string fileName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string result;

		/// <summary>Gets or sets Id</summary>
		public long Id
		{
			get { return id; }
			set { id = value; }
		}
		/// <summary>Gets or sets Date</summary>
		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}
		/// <summary>Gets or sets Type</summary>
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		/// <summary>Gets or sets Action</summary>
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		/// <summary>Gets or sets User ID</summary>
		public string UserId
		{
			get { return userId; }
			set { userId = value; }
		}
		/// <summary>Gets or sets Comments</summary>
		public string Comments
		{
			get { return comments; }
			set { comments = value; }
		}
		/// <summary>Gets or sets File Name</summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}
		/// <summary>Gets or sets Result</summary>
		public string Result
		{
			get { return result; }
			set { result = value; }
		}
		#endregion
	#region Model Data

	/// <summary>
	/// Stored values must match these strings exactly, including spaces and case. Changing one
	/// would stop existing log rows from matching it.
	/// </summary>
	public const string BackupLogTypeBorrowerExportCsv = "BORROWER CSV";
	public const string BackupLogTypeBorrowerExportXml = "BORROWER XML";
	public const string BackupLogTypeTransExportCsv = "TRANS CSV";
	public const string BackupLogTypeTransExportXml = "TRANS XML";
	/// <summary>
	/// Shorter than the export codes. Any column that stores Type must be long enough for the
	/// longest code, "BORROWER CSV", which has 12 characters.
	/// </summary>
	public const string BackupLogTypeFullBackup = "FL";
	#endregion
	}}
