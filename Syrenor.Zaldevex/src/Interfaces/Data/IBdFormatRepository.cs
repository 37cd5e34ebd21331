/*
 * Manages formats keyed by a media code plus a format code, so each single-record lookup,
 * existence check and delete needs both parts of the key.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdFormatRepository : IRepository
	{
		IEnumerable<BdFormat> GetAll();
		/// <summary>
		/// Narrows the full list to the formats filed under one media code.
		/// </summary>
		IEnumerable<BdFormat> GetAllFor(string mediaCode);
		BdFormat Get(string mediaCode, string formatCode);
		bool Exists(string mediaCode, string formatCode);
		void Insert(BdFormat format);
		void Update(BdFormat format);
		void Delete(string mediaCode, string formatCode);
	}
}
