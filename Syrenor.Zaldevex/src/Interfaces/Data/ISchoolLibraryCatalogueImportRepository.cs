/*
 * Creates, reads, updates and deletes catalogue import rows keyed by an int slciId. It does not
 * extend IRepository, so it exposes no shared connection or transaction.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ISchoolLibraryCatalogueImportRepository
	{
		IEnumerable<SchoolLibraryCatalogueImport> GetAll();
		SchoolLibraryCatalogueImport Get(int slciId);
		void Insert(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport);
		void Update(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport);
		void Delete(int slciId);
	}
}
