/*
 * Lists, fetches and updates payment types by code. This interface offers no insert or delete, so
 * the set of types is not changed through it.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdPaymentTypeRepository : IRepository
	{
		IEnumerable<BdPaymentType> GetAll();
		BdPaymentType Get(string paymentTypeCode);
		void Update(BdPaymentType bdPaymentType);
	}
}
