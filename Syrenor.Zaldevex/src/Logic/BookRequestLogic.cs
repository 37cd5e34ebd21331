using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Unlinks a person from their book requests.
    /// </summary>
    public class BookRequestLogic : IBookRequestLogic
    {
        private readonly IBookRequestRepository _bookRequestRepository;

        public BookRequestLogic(IBookRequestRepository bookRequestRepository)
        {
            _bookRequestRepository = bookRequestRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_bookRequestRepository);
        }

        /// <summary>
        /// The requests stay, under the name in RequestedBy; only their PersonId is cleared.
        /// </summary>
        public void RemovePersonFromBookRequests(long personId)
        {
            foreach (var bookRequest in _bookRequestRepository.GetAll("PersonId = @PersonId", new DbParameter("PersonId", personId)))
            {
                bookRequest.PersonId = null;
                _bookRequestRepository.Update(bookRequest);
            }
        }
    }
}
