/*
 * Plain data shapes for a class record, with no behaviour of their own. BdClass holds its code,
 * optional limits on books, reservations, renewals and losses, a year code, the class code for
 * next year, a deleted flag and created/updated stamps. BdClassViewModel carries a smaller display
 * set with loan counts.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BdClass
    {
        public const string ClsCodeLeavers = "LEAVERS";
        public const string ClsCodeStaff = "STAFF";
        public string ClsCode { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A null limit means no value is set, which stays distinct from an explicit zero; the same
        /// holds for the three limits below.
        /// </summary>
        public int? BooksAllowed { get; set; }
        public int? ReservationsAllowed { get; set; }
        public int? RenewalsAllowed { get; set; }
        public int? LossesAllowed { get; set; }
        public string YearCode { get; set; }
        public string ClsCodeNextYear { get; set; }
        public bool DeletedInd { get; set; }
        public bool BarcodesNeedPrinting { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        public short? SortOrder { get; set; }
        /// <summary>
        /// Set by the year-end screen on a class it has just added; not stored.
        /// </summary>
        public bool IsNew { get; set; }
    }

    public class BdClassViewModel
    {
        public string ClsCode { get; set; }
        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        /// <summary>
        /// These counts are shorts, so each holds at most 32767.
        /// </summary>
        public short BooksOut { get; set; }
        public short BooksOverdue { get; set; }
        public short MaxDaysOverdue { get; set; }
    }
}
