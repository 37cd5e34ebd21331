using System.Collections.Generic;
using System.Globalization;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Gathers the barcodes the copies in the catalogue hold into runs of consecutive numbers, so a
    /// new print of labels can be checked against the barcodes already in use.
    /// </summary>
    public class SchoolBarcodeRangeLogic : ISchoolBarcodeRangeLogic
    {
        private readonly ICatalogueRepository _catalogueRepository;

        public SchoolBarcodeRangeLogic(ICatalogueRepository catalogueRepository)
        {
            _catalogueRepository = catalogueRepository;
        }

        public IEnumerable<SchoolBarcodeRangeViewModel> GetAllRanges()
        {
            return MakeRanges(_catalogueRepository.GetAll());
        }

        /// <summary>
        /// Leaves out withdrawn copies, whose barcodes are no longer on a book on the shelves.
        /// </summary>
        public IEnumerable<SchoolBarcodeRangeViewModel> GetAllRangesForActiveBooks()
        {
            return MakeRanges(_catalogueRepository.GetAll("a.cat_sts_code <> @CatStsCode",
                new DbParameter("CatStsCode", BdCatalogueStatus.CatStatusCodeWithdrawn)));
        }

        /// <summary>
        /// A barcode shorter than the zero length is padded on the left with zeros, so "123" with a
        /// length of 6 gives "000123"; a longer barcode is left as it is.
        /// </summary>
        public string FormatBarcode(int barcodeZerosLength, string barcode)
        {
            return barcode.PadLeft(barcodeZerosLength, '0');
        }

        /// <summary>
        /// Each range runs from the first to the last barcode of a run of consecutive numbers, for
        /// example 000101, 000102, 000103 and 000105 give 000101-000103 and 000105-000105. Barcodes
        /// that are not plain digits belong to no range, as the ranges are compared as numbers.
        /// </summary>
        private static IEnumerable<SchoolBarcodeRangeViewModel> MakeRanges(IEnumerable<Catalogue> copies)
        {
            var barcodes = new SortedDictionary<long, string>();
            foreach (var copy in copies)
            {
                if (long.TryParse(copy.Barcode, NumberStyles.None, CultureInfo.InvariantCulture, out var number))
                {
                    barcodes[number] = copy.Barcode;
                }
            }

            var ranges = new List<SchoolBarcodeRangeViewModel>();
            SchoolBarcodeRangeViewModel range = null;
            var lastNumber = 0L;
            foreach (var barcode in barcodes)
            {
                if (range != null && barcode.Key == lastNumber + 1)
                {
                    range.RangeTo = barcode.Value;
                }
                else
                {
                    range = new SchoolBarcodeRangeViewModel { RangeFrom = barcode.Value, RangeTo = barcode.Value };
                    ranges.Add(range);
                }

                lastNumber = barcode.Key;
            }

            return ranges;
        }
    }
}
