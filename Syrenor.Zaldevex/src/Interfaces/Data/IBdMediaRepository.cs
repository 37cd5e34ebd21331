/*
 * Manages media types keyed by a media code, the same code that IBdFormatRepository takes as the
 * first part of its key. Exists returns only a bool, where Get returns the whole record.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdMediaRepository : IRepository
	{
		IEnumerable<BdMedia> GetAll();
		BdMedia Get(string mediaCode);
		bool Exists(string mediaCode);
		void Insert(BdMedia media);
		void Update(BdMedia media);
		void Delete(string mediaCode);
	}
}
