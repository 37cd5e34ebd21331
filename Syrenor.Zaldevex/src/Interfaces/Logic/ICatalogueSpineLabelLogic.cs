/*
 * Declares spine labels not yet printed. It inserts or updates them per barcode or per ISBN,
 * removes them by barcode, and lists them split into fiction and non-fiction.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface ICatalogueSpineLabelLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);

        void InsertOrUpdateUnprinted(string barcode, string classCode, string author);

        /// <summary>
        /// Takes the book and returns whether its unprinted labels need updating, ahead of
        /// InsertOrUpdateUnprintedForIsbn.
        /// </summary>
        bool NeedToUpdateUnprinted(RefBook book);
        void InsertOrUpdateUnprintedForIsbn(string isbn, string classCode, string author);

        void RemoveUnprintedIfExists(string barcode);


        IEnumerable<CatalogueSpineLabel> GetAllUnprintedFiction();

        IEnumerable<CatalogueSpineLabel> GetAllUnprintedNonFiction();
    }
}
