/*
 * Writes Dewey colour records, with reads inherited from the base readable repository. Insert
 * returns a long while Delete takes an int colourId.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdDeweyColourRepository : IBaseReadableRepository<BdDeweyColour>, IRepository
	{
		long Insert(BdDeweyColour bdDeweyColour);
		void Update(BdDeweyColour bdDeweyColour);
		void Delete(int colourId);
	}
}
