using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Borrowers with how many books they borrowed and when; read only.
	/// </summary>
	public interface ITransViewPersonRepository : IBaseReadableRepository<TransViewPerson>, IRepository
	{
	}
}
