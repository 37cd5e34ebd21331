/*
 * Read-only listing of class view models, with the shared connection and transaction inherited
 * from IRepository.
 */
namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdClassViewModelRepository : IRepository
	{
		System.Collections.Generic.IEnumerable<Syrenor.Zaldevex.Model.BdClassViewModel> GetAll();
	}
}
