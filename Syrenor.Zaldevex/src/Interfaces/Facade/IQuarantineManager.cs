/*
 * Declares the facade for book quarantine records. It lists records as view models, puts a barcode
 * into quarantine with who recorded it and when, and releases a batch.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IQuarantineManager
    {
        IEnumerable<BookQuarantineViewModel> GetAll();
        IEnumerable<BookQuarantineViewModel> GetAllStillInQuarantine();
        IEnumerable<BookQuarantineViewModel> GetAllInQuarantineCanBeRemoved();

        void UnQuarantineAll(IEnumerable<BookQuarantine> bookQuarantines);

        long PutIntoQuarantine(string barcode, DateTime dateRecorded, string recordedBy, string notes = "");

        /// <summary>
        /// Returns a string and hands back the book's title and author through out parameters, so
        /// one call gives both.
        /// </summary>
        string ValidateBarcodeForAdd(string barcode, out string title, out string author);
    }
}
