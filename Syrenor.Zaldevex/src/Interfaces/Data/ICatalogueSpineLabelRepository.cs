/*
 * Writes spine labels, with reads coming from the base readable repository. Insert returns no key,
 * and Delete takes a long catSpineLabelId.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICatalogueSpineLabelRepository : IBaseReadableRepository<CatalogueSpineLabel>, IRepository
	{
		void Insert(CatalogueSpineLabel catalogueSpineLabel);
		void Update(CatalogueSpineLabel catalogueSpineLabel);
		void Delete(long catSpineLabelId);
	}
}
