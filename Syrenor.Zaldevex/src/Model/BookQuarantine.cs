/*
 * Plain data record for one quarantine entry of a barcoded item, holding its dates, the users
 * involved, library and location codes, and notes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Syrenor.Zaldevex.Model
{
    public class BookQuarantine
    {
        #region Properties

        public long BookQuarantineId { get; set; }
        public string Barcode { get; set; }
        public DateTime DateQuarantined { get; set; }
        public string QuarantinedBy { get; set; }
        public DateTime QuarantineUntilDate { get; set; }
        public string LibraryCode { get; set; }
        public string LocnCode { get; set; }
        public string OriginalLocnCode { get; set; }
        /// <summary>
        /// This is the only nullable date here; the other two DateTime properties hold
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? DateRemovedFromQuarantine { get; set; }
        public string RemovedFromQuarantineBy { get; set; }
        public string Notes { get; set; }

        #endregion
    }
}
