/*
 * Manages publishers keyed by name, with full create-read-update-delete and an existence check.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefPublisherRepository : IRepository
	{
		IEnumerable<RefPublisher> GetAll();
		/// <summary>
		/// AddPublisher takes only a name, while Insert takes a full RefPublisher.
		/// </summary>
		void AddPublisher(string publisherName);
		void Insert(RefPublisher publisher);
		bool Exists(string publisherName);
		RefPublisher Get(string name);
		void Update(RefPublisher refPublisher);
		void Delete(string name);
	}
}
