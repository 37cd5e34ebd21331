#region Includes

using System;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// To track application activity
/// </summary>
public class ActivityHistory
{
		#region Model Properties

		/// <summary>
		/// Backing fields are hidden from the debugger so only the public properties show when an
		/// instance is inspected, without each value appearing twice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long historyId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime historyDate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string description;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string tableName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string operation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string keyValues;
		/// <summary>
		/// A plain bool, so a record is never left unmarked: a new instance starts as false until
		/// the flag is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool gdpr;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string createdBy;

		/// <summary>Gets or sets History Id</summary>
		public long HistoryId
		{
			// The members are simple pass-through accessors with no checks, so any value,
			// including null strings, is stored as given.
			get { return historyId; }
			set { historyId = value; }
		}
		/// <summary>Gets or sets History Date</summary>
		public DateTime HistoryDate
		{
			get { return historyDate; }
			set { historyDate = value; }
		}
		/// <summary>Gets or sets Description</summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		/// <summary>Gets or sets Table Name</summary>
		public string TableName
		{
			get { return tableName; }
			set { tableName = value; }
		}
		/// <summary>Gets or sets Operation</summary>
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}
		/// <summary>Gets or sets Key Values</summary>
		public string KeyValues
		{
			get { return keyValues; }
			set { keyValues = value; }
		}
		/// <summary>Gets or sets Gdpr</summary>
		public bool Gdpr
		{
			get { return gdpr; }
			set { gdpr = value; }
		}
		/// <summary>Gets or sets Created By</summary>
		public string CreatedBy
		{
			get { return createdBy; }
			set { createdBy = value; }
		}
		#endregion
	}}
