/*
 * Data shape for a gender code and its description, with sort order, a deleted flag and
 * created/updated stamps.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BdGender
    {
        public string Gender { get; set; }
        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
