/*
 * Plain data record for a reading level: string level number, name, year code, integer colour,
 * optional sort order, deletion flag and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Syrenor.Zaldevex.Model
{
    public class BdReadingLevel
    {
        #region Properties

        public string LevelNo { get; set; }
        public string LevelName { get; set; }
        public string YearCode { get; set; }
        /// <summary>
        /// Non-nullable, so a record whose colour was never set reads as 0.
        /// </summary>
        public int Colour { get; set; }
        public int? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
