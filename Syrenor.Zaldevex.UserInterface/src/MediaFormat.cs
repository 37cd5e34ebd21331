/*
 * Behaviour-free data holder that pairs a MediaCode with a FormatCode; its nullable sort order and
 * audit values stay null until they are set.
 */
using System;

internal sealed class MediaFormat
{
	public string MediaCode { get; set; }
	public string FormatCode { get; set; }
	public string Description { get; set; }
	public Nullable<short> SortOrder { get; set; }
	public bool DeletedInd { get; set; }
	public Nullable<System.DateTime> DateCreated { get; set; }
	public string CreatedBy { get; set; }
	public Nullable<System.DateTime> LastUpdated { get; set; }
	public string UpdatedBy { get; set; }
}
