/*
 * Flattens one overdue loan into a row holding book, borrower, class, loan dates, days overdue,
 * price, and library and location ordering data, plus two values computed on read.
 */
using Syrenor.Lib.Common.Extensions;
using System;

namespace Syrenor.Zaldevex.Model
{
    using System;
    
    
    public class OverdueBooksView
    {
        public string Isbn { get; set; }
    
        public string Title { get; set; }
    
        public string Author { get; set; }

        public string Barcode { get; set; }
    
        public string FirstNames { get; set; }
    
        public string Surname { get; set; }

        /// <summary>
        /// Joins the two parts with one space; a null part becomes empty, so "Ann" and null give
        /// "Ann ".
        /// </summary>
        public string BorrowerName => $"{FirstNames} {Surname}";
        public string ClassCode { get; set; }

        /// <summary>
        /// Recomputed on each read from ClassCode: when IsNumeric returns true the result is
        /// "Non-Fiction", otherwise "Fiction".
        /// </summary>
        public string FictionNonFiction => ClassCode.IsNumeric() ? "Non-Fiction" : "Fiction";
        public string ClsCode { get; set; }

        public string YearCode { get; set; }
    
        public System.DateTime DateBorrowed { get; set; }
    
        public System.DateTime DueDate { get; set; }
    
        public int DaysOverdue { get; set; }

        public decimal? Price { get; set; }
    
        public string LibraryCode { get; set; }
        
        public Nullable<short> LibrarySortOrder { get; set; }
    
        public string LocnCode { get; set; }
    
        public Nullable<short> LocnSortOrder { get; set; }

        public Nullable<short> YearNo { get; set; }

        public Nullable<int> PersonId { get; set; }
    }
}
