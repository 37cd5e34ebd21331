/*
 * Declares management of school barcode ranges and barcode print records. It also checks a
 * proposed range against existing ones and formats barcode strings.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ISchoolBarcodeManager
    {
        IEnumerable<SchoolBarcodeRangeViewModel> GetAllBarcodeRanges();
        IEnumerable<SchoolBarcodeRangeViewModel> GetAllBarcodeRangesActiveBooks();
        IEnumerable<SchoolBarcodePrint> GetAllBarcodePrints();
        int InsertBarcodePrint(SchoolBarcodePrint schoolBarcodePrint);

        /// <summary>
        /// Both conflict checks take the caller's already loaded ranges or prints plus the proposed
        /// from and to barcodes as strings, and return a bool.
        /// </summary>
        bool HasRangeConflicts(IEnumerable<SchoolBarcodeRangeViewModel> ranges, string barcodeFrom, string barcodeTo);
        bool HasPrintConflicts(IEnumerable<SchoolBarcodePrint> prints, string barcodeFrom, string barcodeTo);
        /// <summary>
        /// Returns a formatted string for the given barcode string.
        /// </summary>
        string FormatBarcode(string barcode);
        void DeleteBarcodePrint(int sbpId);
    }
}
