#region Includes

using System;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// Lookup row for a catalogue status code, as used in AddBooksView.CatStsCode and
/// AppConfig.DefaultCatStsCode.
/// </summary>
public class BdCatalogueStatus
{
		#region Model Properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string catStsCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string description;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool searchInd;
		/// <summary>
		/// Nullable: a null sort order is distinct from 0, so any ordering code has to decide where
		/// rows with null go.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		short? sortOrder;
		/// <summary>
		/// Flag-based delete: the row stays in place with this set, so existing codes keep
		/// resolving to a description.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool deletedInd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? dateCreated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string createdBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? lastUpdated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string updatedBy;

		/// <summary>Gets or sets Cat Sts Code</summary>
		public string CatStsCode
		{
			get { return catStsCode; }
			set { catStsCode = value; }
		}
		/// <summary>Gets or sets Description</summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		/// <summary>Gets or sets Search Ind</summary>
		public bool SearchInd
		{
			get { return searchInd; }
			set { searchInd = value; }
		}
		/// <summary>Gets or sets Sort Order</summary>
		public short? SortOrder
		{
			get { return sortOrder; }
			set { sortOrder = value; }
		}
		/// <summary>Gets or sets Deleted Ind</summary>
		public bool DeletedInd
		{
			get { return deletedInd; }
			set { deletedInd = value; }
		}
		/// <summary>Gets or sets Date Created</summary>
		public DateTime? DateCreated
		{
			get { return dateCreated; }
			set { dateCreated = value; }
		}
		/// <summary>Gets or sets Created By</summary>
		public string CreatedBy
		{
			get { return createdBy; }
			set { createdBy = value; }
		}
		/// <summary>Gets or sets Last Updated</summary>
		public DateTime? LastUpdated
		{
			get { return lastUpdated; }
			set { lastUpdated = value; }
		}
		/// <summary>Gets or sets Updated By</summary>
		public string UpdatedBy
		{
			get { return updatedBy; }
			set { updatedBy = value; }
		}
		#endregion
	#region Model Data

	/// <summary>
	/// Stored status codes must match these exact upper-case strings. Renaming one would stop
	/// existing rows from matching it.
	/// </summary>
	public const string CatStatusCodeNew = "NEW";
	public const string CatStatusCodeActive = "ACTIVE";
	public const string CatStatusCodeWithdrawn = "WITHDRAWN";
	public const string CatStatusCodeLost = "LOST";
	public const string CatStatusCodeDamaged = "DAMAGED";
	#endregion
	}}
