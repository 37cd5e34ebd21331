using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Reads the payments borrowers have made, for library fees and for lost books.
    /// </summary>
    public class BorrowerFeePaidLogic : IBorrowerFeePaidLogic
    {
        private readonly IBorrowerFeePaidRepository _borrowerFeePaidRepository;

        public BorrowerFeePaidLogic(IBorrowerFeePaidRepository borrowerFeePaidRepository)
        {
            _borrowerFeePaidRepository = borrowerFeePaidRepository;
        }

        /// <summary>
        /// Whether the borrower has a payment recorded against the copy, as for a lost book.
        /// </summary>
        public bool HasPaymentEntry(string barcode, long personId)
        {
            return _borrowerFeePaidRepository.Exists("Barcode = @Barcode AND PersonId = @PersonId",
                new DbParameter("Barcode", barcode), new DbParameter("PersonId", personId));
        }

        /// <summary>
        /// Paid means an approved payment, as BorrowerManager counts a pupil paid.
        /// </summary>
        public bool PersonHasPaidFee(long personId)
        {
            return _borrowerFeePaidRepository.Exists("PersonId = @PersonId AND Approved = @Approved",
                new DbParameter("PersonId", personId), new DbParameter("Approved", true));
        }

        public IEnumerable<BorrowerFeePaidViewModel> GetForPersonId(long personId)
        {
            return _borrowerFeePaidRepository.GetAll("PersonId = @PersonId", new DbParameter("PersonId", personId));
        }
    }
}
