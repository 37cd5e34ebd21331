/*
 * Declares spine label work: counts and lists of AddBooksView items to print, split into all,
 * fiction and non-fiction, plus marking barcodes as printed and separate clear and generate steps.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ICatalogueSpineLabelManager
    {
        int CountAllToPrint();

        int CountAllNonFictionToPrint();

        int CountAllFictionToPrint();

        IEnumerable<AddBooksView> GetAllToPrint();

        void UpdateAllToPrinted( IEnumerable<string> barcodes );

        IEnumerable<AddBooksView> GetAllNonFictionToPrint();

        IEnumerable<AddBooksView> GetAllFictionToPrint();

        /// <summary>
        /// Progress is reported through two events, one for ClearData and one for GenerateLabels,
        /// so a subscriber must attach before calling either method.
        /// </summary>
        event EventHandler ReportProgressClearData;

        event EventHandler ReportProgressGenerateLabels;

        int ClearData( string allFictionNonFictionFlag );

        int GenerateLabels( string allFictionNonFictionFlag );
    }
}
