/*
 * Adds book title, author and subject description to a review for display, optionally built from
 * an existing Review.
 */
namespace Syrenor.Zaldevex.Model
{
    public class ReviewViewModel : Review
    {
        public ReviewViewModel()
        {
        }

        public ReviewViewModel(Review review) : base(review)
        {
        }

        public string Title { get; set; }

        public string Author { get; set; }

        public string SubjDescription { get; set; }
    }
}
