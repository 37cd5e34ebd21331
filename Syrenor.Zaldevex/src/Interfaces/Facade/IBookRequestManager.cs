/*
 * Declares reads of the latest, popular and fulfilled book requests, plus add, update and delete;
 * adding returns a long, and deletion takes a long request id.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBookRequestManager
    {
        IEnumerable<BookRequestSummaryView> GetLatestPopular();

        IEnumerable<BookRequest> GetLatest();

        long AddBookRequest( BookRequest bookRequest );

        IEnumerable<BookRequest> GetFulfilled();

        void UpdateBookRequest( BookRequest bookRequest );

        void DeleteBookRequest( long bookRequestId );

        /// <summary>
        /// The existence check uses the pair of ISBN and person id together.
        /// </summary>
        bool BookRequestExists( string isbn, long personId );
    }
}
