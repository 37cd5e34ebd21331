/*
 * Holds one book suggested to a person, with its subject, class code, a reason text and an integer
 * score.
 */
namespace Syrenor.Zaldevex.Model
{
    
    
    public class RecommendedForMe
    {
        public long PersonId { get; set; }

        public string Isbn { get; set; }
    
        public string Title { get; set; }
    
        public string Author { get; set; }
    
        public string SubjectDescription { get; set; }

        public string ClassCode { get; set; }

        public string ReasonWhySuggested { get; set; }

        public int Score { get; set; }
    }
}
