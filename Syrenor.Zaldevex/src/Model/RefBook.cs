/*
 * Carries one catalogue title as plain settable properties with no logic, so whatever fills or
 * reads it decides what each field holds. Every number and date field is nullable, so an unknown
 * year, price or audit date is null rather than zero.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A title in the catalogue, keyed by ISBN; its copies are Catalogue rows.
    /// </summary>
    public class RefBook
    {
        #region Properties

        public string Isbn { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public string Illustrator { get; set; }
        public string SchemeCode { get; set; }
        public string MediaCode { get; set; }
        public string FormatCode { get; set; }
        public short? PublicationYear { get; set; }
        public decimal? Price { get; set; }
        public string LevelNumber { get; set; }
        public string Notes { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Kept beside Isbn as a separate string. Nothing here derives one from the other, so each
        /// must be set on its own.
        /// </summary>
        public string Isbn10 { get; set; }
        public string SubjectDescription { get; set; }
        public string ClassCode { get; set; }
        public string SeriesDescription { get; set; }
        public string PublisherName { get; set; }
        public short? YearNoMinAllowed { get; set; }
        public string SubjectDescription2 { get; set; }
        public string ClassCode2 { get; set; }
        public string AccelReaderRef { get; set; }
        #endregion
    }
}
