/*
 * Manages tags on individual copies. Add and Delete take the whole tag record, Exists checks one
 * barcode, and AnyTagExists checks by ISBN.
 */
using Syrenor.Zaldevex.Model;
using System.Data.Common;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICatalogueTagRepository : IRepository
	{
		void Add(CatalogueTag catalogueTag);
		void Delete(CatalogueTag catalogueTag);
		bool Exists(string barcode, string tag);
		bool AnyTagExists(string isbn, string tag);
	}
}
