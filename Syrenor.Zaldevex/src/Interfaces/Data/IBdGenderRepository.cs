using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// The genders a borrower can be given; read only.
	/// </summary>
	public interface IBdGenderRepository : IBaseReadableRepository<BdGender>, IRepository
	{
	}
}
