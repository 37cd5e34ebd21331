/*
 * Manages tags on reference books. Add and Delete take the whole tag record, Exists checks by
 * ISBN, and ExistsForBarcode checks through a copy's barcode.
 */
using Syrenor.Zaldevex.Model;
using System.Data.Common;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefBookTagRepository : IRepository
	{
		void Add(RefBookTag refBookTag);
		void Delete(RefBookTag refBookTag);
		bool Exists(string isbn, string tag);
		bool ExistsForBarcode(string barcode, string tag);
	}
}
