/*
 * Manages keywords keyed by ISBN plus keyword text, so single-record calls need both values.
 * GetAllForIsbn returns an IList.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Data.Common;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefKeywordRepository : IRepository
	{
		bool Exists(string isbn, string keyword);
		RefKeyword Get(string isbn,string keyword);
		IList<RefKeyword> GetAllForIsbn(string isbn);
		void Insert(RefKeyword refKeyword);
		void Update(RefKeyword refKeyword);
		void Delete(string isbn, string keyword);
		/// <summary>
		/// Takes no ISBN, so it is not limited to one book.
		/// </summary>
		void DeleteAllNonUserKeywords();
	}
}
