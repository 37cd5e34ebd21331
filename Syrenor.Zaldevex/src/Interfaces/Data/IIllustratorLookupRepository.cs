/*
 * A single read that returns a concrete List of illustrator lookups rather than an IEnumerable.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IIllustratorLookupRepository:IRepository
	{
		List<IllustratorLookup> GetIllustrators();
	}
}
