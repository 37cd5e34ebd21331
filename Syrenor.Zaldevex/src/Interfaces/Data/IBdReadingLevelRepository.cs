/*
 * Creates, reads, updates and deletes reading levels keyed by a string levelNo.
 * IRefBookRepository.ReadingLevelUsed takes the same key, so a caller can check whether a level is
 * in use before deleting it.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdReadingLevelRepository : IRepository
	{
		IEnumerable<BdReadingLevel> GetAll();
		BdReadingLevel Get(string levelNo);
		void Insert(BdReadingLevel bdReadingLevel);
		void Update(BdReadingLevel bdReadingLevel);
		void Delete(string levelNo);
	}
}
