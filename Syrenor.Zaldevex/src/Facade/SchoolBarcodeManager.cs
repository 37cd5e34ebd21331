/*
 * Keeps records of printed school barcodes and checks a proposed barcode span against existing
 * ranges or prints. Range listings and barcode formatting are delegated to the range logic. Print
 * records go to the print repository, with each insert and delete run inside the unit of work. The
 * zero-padding length is read from configuration once, in the constructor, and reused by every
 * FormatBarcode call on this instance. Both conflict checks parse barcodes as integers and apply
 * the same three inclusive overlap tests.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{

    /// <inheritdoc cref="ISchoolBarcodeManager" />
    public class SchoolBarcodeManager : ISchoolBarcodeManager
    {
        private readonly ISchoolBarcodePrintRepository schoolBarcodePrintRepository;
        private readonly IUnitOfWork unitOfWork;
        private readonly ISchoolBarcodeRangeLogic schoolBarcodeRangeLogic;
        private readonly IConfigManager configManager;
        /// <summary>
        /// Read once at construction, so later configuration changes are not seen by this instance.
        /// </summary>
        private readonly int barcodeZerosLen;

        /// <summary>
        /// Constructor for SchoolBarcodeManager
        /// </summary>
        /// <param name="schoolBarcodePrintRepository"></param>
        /// <param name="unitOfWork"></param>
        /// <param name="schoolBarcodeRangeLogic"></param>
        /// <param name="configManager"></param>
        public SchoolBarcodeManager(ISchoolBarcodePrintRepository schoolBarcodePrintRepository,
            IUnitOfWork unitOfWork,
            ISchoolBarcodeRangeLogic schoolBarcodeRangeLogic,
            IConfigManager configManager)
        {
            this.schoolBarcodePrintRepository = schoolBarcodePrintRepository;
            this.unitOfWork = unitOfWork;
            this.schoolBarcodeRangeLogic = schoolBarcodeRangeLogic;
            this.configManager = configManager;
            this.barcodeZerosLen = configManager.GetBarcodeZerosLen();
        }

        /// <inheritdoc />
        public IEnumerable<SchoolBarcodeRangeViewModel> GetAllBarcodeRanges()
        {
            var q = schoolBarcodeRangeLogic.GetAllRanges();
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<SchoolBarcodeRangeViewModel> GetAllBarcodeRangesActiveBooks()
        {
            var q = schoolBarcodeRangeLogic.GetAllRangesForActiveBooks();
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<SchoolBarcodePrint> GetAllBarcodePrints()
        {
            var q = schoolBarcodePrintRepository.GetAll();
            return q;
        }

        /// <inheritdoc />
        public int InsertBarcodePrint(SchoolBarcodePrint schoolBarcodePrint)
        {
            var sbpId = 0;
            unitOfWork.DoTransaction(() =>
            {
                // sbpId is captured by the lambda and returned once DoTransaction completes.
                sbpId = schoolBarcodePrintRepository.Insert(schoolBarcodePrint);
            });
            return sbpId;
        }

        /// <inheritdoc />
        public bool HasRangeConflicts(IEnumerable<SchoolBarcodeRangeViewModel> ranges, string barcodeFrom, string barcodeTo)
        {
            var conflictFound = false;
            // Barcodes are parsed with int.Parse, so leading zeros drop out ("000150" becomes
            // 150). A non-numeric string throws FormatException, and a value beyond int.MaxValue
            // throws OverflowException. The same applies to each stored range parsed below.
            var cleanBFrom = int.Parse(barcodeFrom);
            var cleanBTo = int.Parse(barcodeTo);
            // Stops at the first overlapping range. An empty ranges sequence returns false.
            foreach (var r in ranges)
            {
                var rFrom = int.Parse(r.RangeFrom);
                var rTo = int.Parse(r.RangeTo);

                // The new start lies inside an existing range, with both ends inclusive. Against
                // 100–199, a new span of 150–250 matches here, and so does 199–300.
                if (cleanBFrom >= rFrom && cleanBFrom <= rTo)
                {
                    conflictFound = true;
                    break;
                }

                // The new end lies inside an existing range. Against 100–199, a new span of 50–120
                // matches here.
                if (cleanBTo >= rFrom && cleanBTo <= rTo)
                {
                    conflictFound = true;
                    break;
                }

                // The new span encloses the existing range. Against 100–199, a new span of 50–250
                // matches only here, because neither of its ends falls inside. A span of 200–300
                // matches none of the three tests.
                if (cleanBFrom <= rFrom && cleanBTo >= rTo)
                {
                    conflictFound = true;
                    break;
                }
            }

            return conflictFound;
        }

        /// <inheritdoc />
        public bool HasPrintConflicts(IEnumerable<SchoolBarcodePrint> prints, string barcodeFrom, string barcodeTo)
        {
            // Applies the same three tests as HasRangeConflicts to each print's BarcodeFrom and
            // BarcodeTo. Ends are inclusive: against a print of 200–299, a new span starting at
            // 299 conflicts and one starting at 300 does not.
            var conflictFound = false;
            var cleanBFrom = int.Parse(barcodeFrom);
            var cleanBTo = int.Parse(barcodeTo);
            foreach (var r in prints)
            {
                var rFrom = int.Parse(r.BarcodeFrom);
                var rTo = int.Parse(r.BarcodeTo);

                if (cleanBFrom >= rFrom && cleanBFrom <= rTo)
                {
                    conflictFound = true;
                    break;
                }

                if (cleanBTo >= rFrom && cleanBTo <= rTo)
                {
                    conflictFound = true;
                    break;
                }

                if (cleanBFrom <= rFrom && cleanBTo >= rTo)
                {
                    conflictFound = true;
                    break;
                }
            }

            return conflictFound;
        }

        /// <inheritdoc />
        public string FormatBarcode(string barcode)
        {
            // Uses the padding length captured in the constructor.
            var b = schoolBarcodeRangeLogic.FormatBarcode(barcodeZerosLen, barcode);
            return b;
        }

        /// <inheritdoc />
        public void DeleteBarcodePrint(int sbpId)
        {
            unitOfWork.DoTransaction(() =>
            {
                schoolBarcodePrintRepository.Delete(sbpId);
            });
        }
    }
}
