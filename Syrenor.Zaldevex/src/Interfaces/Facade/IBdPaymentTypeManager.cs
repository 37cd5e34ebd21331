/*
 * Declares a single read that lists every BdPaymentType record.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdPaymentTypeManager
    {
        IEnumerable<BdPaymentType> GetAll();
    }
}
