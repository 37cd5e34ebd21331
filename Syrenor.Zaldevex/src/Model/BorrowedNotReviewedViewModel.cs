/*
 * Describes one borrowing of a book that has not yet been reviewed, with borrower, class and book
 * details, and builds a fresh ReviewViewModel from it. Derived properties pick display values: a
 * class description over its code, a formatted borrower name, and the lost date over the returned
 * date.
 */
using System;
using System.Collections.Generic;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    public class BorrowedNotReviewedViewModel
    {
        public string Isbn { get; set; }
        public string YearCode { get; set; }
        public string ClsCode { get; set; }
        public string ClsDescription { get; set; }

        public string ClsCodeOrDescription
        {
            get
            {
                // A null or empty description falls back to ClsCode, which may itself be null.
                return string.IsNullOrEmpty(ClsDescription) ? ClsCode : ClsDescription;
            }
        }

        public long? PersonId { get; set; }
        public string FirstNames { get; set; }
        public string Surname { get; set; }

        public string BorrowerName
        {
            get
            {
                // Formats as "Surname, FirstNames", e.g. "Smith, Jo"; null, empty or
                // whitespace-only first names yield the surname alone.
                return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames;
            }
        }

        public DateTime DateBorrowed { get; set; }
        public DateTime? DateReturned { get; set; }
        public DateTime? DateLost { get; set; }


        /// <summary>
        /// The date the book was lost, otherwise the date it was returned.
        /// </summary>
        public DateTime? DateReturnedOrLost
        {
            get
            {
                return DateLost ?? DateReturned;
            }
        }

        public string Title { get; set; }
        public string Author { get; set; }
        public string SubjDescription { get; set; }

        public ReviewViewModel CreateReviewViewModelDefaults()
        {
            var result = new ReviewViewModel
            {
                Isbn = this.Isbn,
                PersonId = this.PersonId.GetValueOrDefault(),
                BorrowerName = this.BorrowerName,
                ClsCode = ClsCode,
                ClsDescription = ClsDescription,
                YearCode = YearCode,
                Comments = string.Empty,
                ReviewComments = string.Empty,
                Submitted = false,
                Approved = false,
                ApprovedBy = string.Empty,
                Title = this.Title,
                Author = this.Author,
                SubjDescription = this.SubjDescription
            };
            return result;
        }
    }
}// Namespace
