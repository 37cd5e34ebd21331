/*
 * Declares queries that return SchoolBarcodeRangeViewModel sequences, either for all ranges or
 * only for active books, and a way to format a barcode string from an int zeros length.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface ISchoolBarcodeRangeLogic
    {
        IEnumerable<SchoolBarcodeRangeViewModel> GetAllRanges();
        IEnumerable<SchoolBarcodeRangeViewModel> GetAllRangesForActiveBooks();
        string FormatBarcode(int barcodeZerosLength, string barcode);
    }
}
