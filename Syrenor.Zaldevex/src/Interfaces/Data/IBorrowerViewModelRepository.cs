using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Read-only borrower view filtered by class code.
	/// </summary>
	public interface IBorrowerViewModelRepository : IRepository
	{
		IEnumerable<BorrowerViewModel> GetAllForClass(string clsCode);
	}
}
