/*
 * Manages classification schemes keyed by scheme code. There is no single-record Get, only GetAll
 * and Exists.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefSchemeRepository : IRepository
	{
		IEnumerable<RefScheme> GetAll();
		void Insert(RefScheme scheme);
		bool Exists(string schemeCode);
		void Update(RefScheme refScheme);
		void Delete(string schemeCode);
	}
}
