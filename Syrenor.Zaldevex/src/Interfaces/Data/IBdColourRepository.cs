/*
 * Creates, reads, updates and deletes colour records keyed by a string colour code. It does not
 * extend IRepository, so it exposes no shared connection or transaction.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdColourRepository
	{
		IEnumerable<BdColour> GetAll();
		BdColour Get(string colourCode);
		void Insert(BdColour bdColour);
		void Update(BdColour bdColour);
		void Delete(string colourCode);
	}
}
