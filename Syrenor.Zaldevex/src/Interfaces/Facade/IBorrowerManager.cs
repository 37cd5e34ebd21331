/*
 * Declares borrower maintenance and lookups by person id, barcode, class or ISBN. It also covers
 * barcode allocation, resetting defaults, year-end processing and CSV import.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBorrowerManager
    {
        IEnumerable<BorrowerInclFeeViewModel> GetAll();

        Borrower Get( long personId );

        Borrower GetIncludingClassDefaults( long personId );

        short GetYearNoForBorrower( long personId );

        long Insert( Borrower borrower );

        void Update( Borrower borrower );

        void Delete( long personId );

        int DeleteAllLeavers();

        bool BarcodeExists( string barcode );

        Borrower GetBorrowerByBarcode( string barcode );

        IEnumerable<Borrower> GetAllCurrent();

        IEnumerable<Borrower> GetAllCurrentForClass( string clsCode );

        IEnumerable<BorrowerViewModel> GetAllCurrentViewModelsForClass( string clsCode );

        IEnumerable<Borrower> GetAllUnreviewedForIsbn( string isbn );

        bool CanDelete( long personId, out string message );

        bool Exists( long personId );

        short BorrowersToResetMaxNumber( short barcodeStartNumber );

        void ResetBarcodesFrom( short barcodeStartNumber );

        void AddBarcodesForPersonIds( List<long> personIds );

        /// <summary>
        /// Combines a long barcode number and a short maximum length into a string barcode.
        /// </summary>
        string FormatBarcode( long barcodeNo, short barcodeMaxLen );

        IEnumerable<Borrower> GetAllCurrentForClassUnpaid( string clsCode );

        void ResetDefaults();

        /// <summary>
        /// This overload limits the reset to the given person ids, while the parameterless form
        /// takes no selection.
        /// </summary>
        void ResetDefaults( IEnumerable<long> personIds );

        /// <summary>
        /// DoYearEnd and SaveYearEndChanges take the same pair of list types, one of classes and
        /// one of borrowers.
        /// </summary>
        void DoYearEnd( List<BdClass> classes, List<BorrowerInclFeeViewModel> borrowers );

        void SaveYearEndChanges( List<BdClass> classes, List<BorrowerInclFeeViewModel> borrowers );

        void SaveBorrowers( List<BorrowerInclFeeViewModel> borrowers );

        /// <summary>
        /// Besides the bool result, five out parameters report a long baId and counts of inserts,
        /// updates, hidden classes and deleted leavers. The flags validateOnly, deleteLeavers,
        /// allocateBarcodes and fullImport choose the import options.
        /// </summary>
        bool UploadCsv( string filename, string comments, bool validateOnly,
                        bool deleteLeavers, bool allocateBarcodes, bool fullImport,
                        out long baId, out int insertCount, out int updateCount,
                        out int classesHidden, out int leaversDeleted);
    }
}
