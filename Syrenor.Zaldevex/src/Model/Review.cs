/*
 * Holds one book review: who wrote it, on which ISBN, its classification, the comment text, audit
 * stamps, and separate submitted and approved flags. The copy constructor lets subclasses such as
 * ReviewViewModel start from a stored review.
 */
using Syrenor.Lib.Common.Extensions;
using System;

namespace Syrenor.Zaldevex.Model
{
    public class Review
    {
        public Review()
        {
        }

        public Review(Review review)
        {
            // Fills this new instance from the given review through the CopyObjectTo extension, so
            // derived view models keep every base field.
            review.CopyObjectTo(this);
        }

        public long ReviewId { get; set; }

        public string Isbn { get; set; }

        public long PersonId { get; set; }

        public string BorrowerName { get; set; }

        public string ClsCode { get; set; }

        public string ClsDescription { get; set; }

        /// <summary>
        /// Falls back to the code only when the description is null or empty; e.g. description ""
        /// with code "A" gives "A".
        /// </summary>
        public string ClsCodeOrDescription => !string.IsNullOrEmpty(this.ClsDescription) ? this.ClsDescription : this.ClsCode;

        public string YearCode { get; set; }

        public string Comments { get; set; }

        public DateTime? DateCreated { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? LastUpdated { get; set; }

        public string UpdatedBy { get; set; }


        public bool Submitted { get; set; }

        public string ReviewComments { get; set; }

        public bool Approved { get; set; }

        public string ApprovedBy { get; set; }
    }
}
