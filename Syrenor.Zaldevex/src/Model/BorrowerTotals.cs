/*
 * Per-borrower count with class, exposing names ready for display.
 */
namespace Syrenor.Zaldevex.Model
{
    public class BorrowerTotals
    {
        public long PersonId { get; set; }
        public string FirstNames { get; set; }
        public string Surname { get; set; }
        /// <summary>
        /// Gives the surname alone when first names are blank, else for example "Smith, Ann".
        /// </summary>
        public string BorrowerName { get { return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames; } }
        public string ClsCode { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Uses ClsCode only when Description is null or empty; whitespace counts as present.
        /// </summary>
        public string ClsOrDescription { get { return !string.IsNullOrEmpty(Description) ? Description : ClsCode; } }
        public int TotalCount { get; set; }
    }
}
