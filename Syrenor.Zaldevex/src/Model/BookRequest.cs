/*
 * Holds a single book request: who asked, when, for which title or ISBN, and any notes.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BookRequest
    {

        public long BookRequestId { get; set; }
        public DateTime RequestDate { get; set; }
        public string RequestedBy { get; set; }
        /// <summary>
        /// Nullable, so a request can exist without a linked person.
        /// </summary>
        public long? PersonId { get; set; }
        public string BookTitle { get; set; }
        public string ISBN { get; set; }
        public string Notes { get; set; }

    }
}
