/*
 * Adds class, borrower and book title fields to a fee payment for display.
 */
namespace Syrenor.Zaldevex.Model
{
    public class BorrowerFeePaidViewModel : BorrowerFeePaid
    {
        public string ClsCode { get; set; }
        public string ClsDescription { get; set; }
        public string BorrowerFirstNames { get; set; }
        public string BorrowerSurname { get; set; }
        /// <summary>
        /// A null name part concatenates as empty, so the joining space stays.
        /// </summary>
        public string PupilName { get { return BorrowerFirstNames + " " + BorrowerSurname; } }
        public string BookTitle { get; set; }
    }
}
