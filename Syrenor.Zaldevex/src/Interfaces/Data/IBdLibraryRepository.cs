/*
 * Creates, reads, updates and deletes library records keyed by a library code. It does not extend
 * IRepository, so it exposes no shared connection or transaction.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdLibraryRepository
	{
		IEnumerable<BdLibrary> GetAll();
		BdLibrary Get(string libraryCode);
		void Insert(BdLibrary bdLibrary);
		void Update(BdLibrary bdLibrary);
		void Delete(string libraryCode);
	}
}
