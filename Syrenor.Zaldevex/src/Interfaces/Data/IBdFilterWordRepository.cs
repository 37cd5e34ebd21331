/*
 * Creates, reads, updates and deletes filter words, keyed by the word text itself. Get and Delete
 * therefore find a record by the word string.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdFilterWordRepository : IRepository
	{
		IEnumerable<BdFilterWord> GetAll();
		BdFilterWord Get(string word);
		void Insert(BdFilterWord bdFilterWord);
		void Update(BdFilterWord bdFilterWord);
		void Delete(string word);
	}
}
