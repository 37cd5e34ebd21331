/*
 * Small code and description record with an optional sort order and no logic.
 */
using System;

internal sealed class MediaLookup
{
	public string MediaCode { get; set; }
	public string Description { get; set; }
	public Nullable<short> SortOrder { get; set; }
	public bool DeletedInd { get; set; }
}
