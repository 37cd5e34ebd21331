/*
 * Holds one book copy's query result as plain settable properties with no behaviour, pairing each
 * library, location, borrower class and catalogue status code with its description.
 */
using System;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A book copy with its barcode, location, current borrower and
    /// reservation details.
    /// </summary>
    public class BookQueryViewModel
    {

        public string Barcode { get; set; }
        public string Isbn { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public short BookCount { get; set; }
        public string LibraryCode { get; set; }
        public string LibraryDescription { get; set; }
        public string LocnCode { get; set; }
        public string LocnDescription { get; set; }
        /// <summary>
        /// PersonId and DueBackDate are nullable, so a copy can be represented with no borrower
        /// identifier or due date.
        /// </summary>
        public long? PersonId { get; set; }
        public string BorrowerName { get; set; }
        public string BorrowerClsCode { get; set; }
        public string BorrowerClsDescription { get; set; }
        public DateTime? DueBackDate { get; set; }
        public short ReservationCount { get; set; }
        public string CatStsCode { get; set; }
        public string CatStsDescription { get; set; }

    }

}
