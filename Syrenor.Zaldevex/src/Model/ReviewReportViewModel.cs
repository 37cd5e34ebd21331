/*
 * Carries one row of a grouped review report: its group label, a classification, and counts of
 * books read, reviews and approved reviews.
 */
namespace Syrenor.Zaldevex.Model
{
    public class ReviewReportViewModel
    {
        public ReviewReportViewModel()
        {
        }

        public string GroupByDescription { get; set; }

        public string ClsCode { get; set; }

        public string ClsDescription { get; set; }

        /// <summary>
        /// Same fallback rule as Review: description unless null or empty, otherwise the code.
        /// </summary>
        public string ClsCodeOrDescription => !string.IsNullOrEmpty(this.ClsDescription) ? this.ClsDescription : this.ClsCode;
                
        public int BooksRead { get; set; }

        public int ReviewsCount { get; set; }

        public int ReviewsApprovedCount { get; set; }
    }
}
