/*
 * Adds the joined title, subject, borrower and class columns to a reservation's own values, and
 * derives a display name from the borrower's two name fields.
 */
namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A reservation with its title, subject and borrower.
    /// </summary>
    public class ReservationView : Reservation
    {
        #region Properties

        public string Title { get; set; }
        public string Author { get; set; }
        public string SubjDescription { get; set; }
        public string FirstNames { get; set; }
        public string Surname { get; set; }
        public string ClsCode { get; set; }
        public string ClsDescription { get; set; }
        #endregion

        #region Readonlys

        public string BorrowerName
        {
            get
            {
                // Surname comes first, so "Lee" and "Ann" give "Lee, Ann". A blank or whitespace
                // FirstNames gives just the Surname, which may itself be null.
                return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames;
            }
        }
        #endregion
    }
}
