/*
 * Plain data holder with only auto-properties and no logic; the nullable SortOrder and audit dates
 * stay null until a caller sets them.
 */
using System;

internal sealed class BookClassification
{
	public string ClassCode { get; set; }
	public string Description { get; set; }
	public bool FictionInd { get; set; }
	public Nullable<short> SortOrder { get; set; }
	public bool DeletedInd { get; set; }
	public Nullable<System.DateTime> DateCreated { get; set; }
	public string CreatedBy { get; set; }
	public Nullable<System.DateTime> LastUpdated { get; set; }
	public string UpdatedBy { get; set; }
}
