using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Notes on a loan, keyed by a note id that Insert returns.
	/// </summary>
	public interface ITransNoteRepository : IRepository
	{
		IEnumerable<TransNote> GetAllForTrnId(long trnId);
		long Insert(TransNote transNote);
		/// <summary>
		/// Writes the note's type and text back to the stored note of the same TrnNoteId.
		/// </summary>
		void Update(TransNote transNote);
		void Delete(long trnNoteId);
	}
}
