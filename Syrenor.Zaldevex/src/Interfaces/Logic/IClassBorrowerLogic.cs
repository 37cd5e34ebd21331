/*
 * Declares class borrower handling: borrower lookup including class defaults, and CSV upload. It
 * also covers barcode number allocation and formatting, and marking a class's barcodes as needing
 * printing.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IClassBorrowerLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        Borrower GetBorrowerIncludingClassDefaults(long personId);

        /// <summary>
        /// Returns a bool and reports insert, update and hidden-class counts through out
        /// parameters. The three flags pick validation only, barcode allocation and full import.
        /// </summary>
        bool UploadCsv(string filename, string comments, bool validateOnly, bool allocateBarcodes, bool fullImport,
            long baId, out int insertCount, out int updateCount, out int classesHidden);

        string FormatBarcode(long barcodeNo, short barcodeMaxLen);

        /// <summary>
        /// Takes the map built by MakeBarcodes and a starting number, and returns a long.
        /// </summary>
        long GetNextBarcodeNo(Dictionary<long, long> barcodes, long nextBarcodeNo);

        Dictionary<long, long> MakeBarcodes(IEnumerable<BorrowerInclFeeViewModel> borrowers);

        /// <summary>
        /// Takes the unit of work directly as an argument, unlike the methods that rely on
        /// AddRepositoriesToUnitOfWork.
        /// </summary>
        void AddBarcodesForPersonIds(IEnumerable<long> personIds, short barcodeMaxLen, IUnitOfWork unitOfWork);

        void MarkClassBarcodesNeedPrinting(string clsCode);
    }
}
