/*
 * Holds one catalogue copy record with its ISBN, barcode, library, location, status, reference
 * flag and audit fields. It can be created empty or filled from a CatalogueView.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class Catalogue
    {
        /// <summary>
        /// Leaves every property at its default: null strings and dates, and ReferenceInd false.
        /// </summary>
        public Catalogue()
        {

        }

        /// <summary>
        /// Sets all eleven properties from the same-named view members. A null catalogueView throws
        /// a NullReferenceException at the first read.
        /// </summary>
        public Catalogue(CatalogueView catalogueView)
        {
            Isbn = catalogueView.Isbn;
            Barcode = catalogueView.Barcode;
            LibraryCode = catalogueView.LibraryCode;
            LocnCode = catalogueView.LocnCode;
            CatStsCode = catalogueView.CatStsCode;
            ReferenceInd = catalogueView.ReferenceInd;
            SourceLibrary = catalogueView.SourceLibrary;
            DateCreated = catalogueView.DateCreated;            
            CreatedBy = catalogueView.CreatedBy;
            LastUpdated = catalogueView.LastUpdated;            
            UpdatedBy = catalogueView.UpdatedBy;            
        }

        public string Isbn { get; set; }
        public string Barcode { get; set; }
        public string LibraryCode { get; set; }
        public string LocnCode { get; set; }
        public string CatStsCode { get; set; }
        public bool ReferenceInd { get; set; }
        public string SourceLibrary { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
