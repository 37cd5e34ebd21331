/*
 * Holds aggregated request data per book: title, ISBN, the earliest request date and how many
 * requests there are.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BookRequestSummaryView
    {
        public BookRequestSummaryView()
        {
        }

        public string BookTitle { get; set; }

        public string Isbn { get; set; }

        public DateTime EarliestDateRequested { get; set; }

        public int RequestCount { get; set; }
    }
}
