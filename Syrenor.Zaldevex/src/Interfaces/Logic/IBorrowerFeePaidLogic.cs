/*
 * Declares fee payment checks by barcode and person, and lists a person's fee payments as view
 * models.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IBorrowerFeePaidLogic
    {
        bool HasPaymentEntry(string barcode, long personId);

        bool PersonHasPaidFee(long personId);

        IEnumerable<BorrowerFeePaidViewModel> GetForPersonId(long personId);
    }
}
