/*
 * Addresses catalogue copies by barcode for status changes, moves, updates and deletes, and by
 * ISBN for counts and searchable listings. Its ...Used checks tell whether a status, library or
 * location code is still referenced.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICatalogueRepository : IBaseReadableRepository<Catalogue>, IRepository
	{
		void Insert(Catalogue catalogue);
		/// <summary>
		/// Status and move updates take the change time and the updating user as arguments, so the
		/// caller supplies these audit values.
		/// </summary>
		void UpdateStatusToLost(string barcode, DateTime lastUpdated, string updatedBy);
		void UpdateStatus(string barcode, string catStsCode, DateTime lastUpdated, string updatedBy);
		/// <summary>
		/// The overload with no parameters counts active books across all ISBNs, and the other
		/// counts them for one ISBN.
		/// </summary>
		int CountActiveBooks();
		int CountActiveBooks(string isbn);
		IEnumerable<Catalogue> GetAllSearchableForIsbn(string isbn);
		void Update(Catalogue catalogue);
		string GetMaxBarcode();
		bool HasChanges(Catalogue catalogue);
		void MoveBook(string barcode, string libraryCode, string locnCode, DateTime lastUpdated, string updatedBy);
		IEnumerable<Catalogue> GetAllForLocation(string libraryCode, string locnCode);
		/// <summary>
		/// These checks return whether the given status code, library code or library and location
		/// pair is referenced by a catalogue copy. A caller can use them before deleting that code
		/// elsewhere.
		/// </summary>
		bool CatStsCodeUsed(string catStsCode);
		bool LibraryCodeUsed(string libraryCode);
		bool LibraryLocationUsed(string libraryCode, string locnCode);
		void Delete(string barcode);
	}
}
