/*
 * Creates, reads, updates and deletes library locations keyed by a library code plus a location
 * code. It does not extend IRepository, so it exposes no shared connection or transaction.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ILibraryLocationRepository
	{
		IEnumerable<LibraryLocation> GetAll();
		LibraryLocation Get(string libraryCode, string locnCode);
		void Insert(LibraryLocation libraryLocation);		
		void Update(LibraryLocation libraryLocation);		
		void Delete(string libraryCode, string locnCode);
	}
}
