/*
 * Manages tags keyed by tag code. Add and Delete take the whole Tag, while Get and Exists take
 * only the code.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ITagRepository : IRepository
	{
		IEnumerable<Tag> GetAll();
		Tag Get(string tagCode);
		bool Exists(string tagCode);
		void Add(Tag tag);
		void Update(Tag tag);
		void Delete(Tag tag);
	}
}
