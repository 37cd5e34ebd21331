/*
 * Creates, reads, updates and deletes standard letters keyed by a letter code. Through
 * IRepository, each call can use a connection and transaction that the caller has set.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdStandardLetterRepository : IRepository
	{
		IEnumerable<BdStandardLetter> GetAll();
		BdStandardLetter Get(string letCode);
		void Insert(BdStandardLetter bdStandardLetter);
		void Update(BdStandardLetter bdStandardLetter);
		void Delete(string letCode);
	}
}
