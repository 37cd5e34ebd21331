/*
 * Row data for a borrower list: loan and overdue counts, payment status, class and last use.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BorrowerViewModel
    {
        public long PersonId { get; set; }
        public string FirstNames { get; set; }
        public string Surname { get; set; }
        public bool DeletedInd { get; set; }
        public short BooksOut { get; set; }
        public short BooksOverdue { get; set; }
        public short MaxDaysOverdue { get; set; }
        public bool HasPaid { get; set; }
        public string ClsCode { get; set; }
        public DateTime? LastUsedDate { get; set; }
        /// <summary>
        /// Gives the surname alone when first names are null or whitespace, else "Surname,
        /// FirstNames".
        /// </summary>
        public string BorrowerName { get { return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames; } }
    }
}
