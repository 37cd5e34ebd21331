/*
 * Plain data record for a year: code, description, a second year code, optional sort order and
 * year number, deletion flag and audit fields, plus two fixed code constants.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Syrenor.Zaldevex.Model
{
    public class BdYear
    {
        #region Properties

        public const string YearCodeLeavers = "LEAVERS";
        public const string YearCodeStaff = "STAFF";

        public string YearCode { get; set; }
        public string Description { get; set; }
        public string YearCodeNext { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Nullable like SortOrder, so a year record may carry no number.
        /// </summary>
        public short? YearNo { get; set; }
        #endregion
    }
}
