/*
 * Carries the fields of one catalogue record as a mutable object for display: identifiers, title,
 * status code, borrower name parts, class, library and location, format, media and scheme,
 * publishing details, tags and audit fields. Most properties pass their backing field straight
 * through. BorrowerName is the exception: it is computed and has no setter. Five description
 * properties (library, location, format, media and scheme) also differ: their getters fall back to
 * the matching code when the stored description is null or empty. Setters never apply that
 * fallback, so each field keeps exactly what was assigned.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class CatalogueView
    {
        /// <summary>
        /// Fields marked DebuggerBrowsable Never are hidden from debugger variable windows, so
        /// their values appear only through the public properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string isbn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string barcode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string catStsCode;
        /// <summary>
        /// Nullable, so a record with no due date reads as null rather than as DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dueDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string surname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string firstNames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string clsCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string clsDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool referenceInd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short? yearNoMinAllowed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string libraryCode;
        /// <summary>
        /// Unlike most fields here, this one has no DebuggerBrowsable attribute, so the debugger
        /// shows the raw stored value. That can differ from LibraryDescription, which may be
        /// returning the LibraryCode fallback instead.
        /// </summary>
        private string libraryDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string locnCode;
        /// <summary>
        /// Also left visible in the debugger, so the raw value can be compared with what
        /// LocnDescription returns after its LocnCode fallback.
        /// </summary>
        private string locnDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string author;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string classCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string subjectDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formatCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mediaCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string schemeCode;
        /// <summary>
        /// These three description fields are likewise visible in the debugger. Their properties
        /// may instead return FormatCode, MediaCode or SchemeCode when the stored text is null or
        /// empty.
        /// </summary>
        private string formatDescription;
        private string mediaDescription;
        private string schemeDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string seriesDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string levelNo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string publisherName;
        /// <summary>
        /// Nullable short: an unknown year reads as null, and only values from -32768 to 32767 can
        /// be held.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short? publicationYear;
        /// <summary>
        /// Nullable decimal, so a missing price reads as null rather than zero, and amounts avoid
        /// the binary rounding of double.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? price;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;
        /// <summary>
        /// Unlike CatalogueTagView.DateCreated, this creation date is nullable, so an unset value
        /// reads as null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string updatedBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sourceLibrary;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tags;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string subjectDescription2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string classCode2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string illustrator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string accelReaderRef;

        public CatalogueView()
        {
        }

        public string Isbn
        {
            get
            {
                return this.isbn;
            }
            set
            {
                this.isbn = value;
            }
        }

        public string Barcode
        {
            get
            {
                return this.barcode;
            }
            set
            {
                this.barcode = value;
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        public string CatStsCode
        {
            get
            {
                return this.catStsCode;
            }
            set
            {
                this.catStsCode = value;
            }
        }

        public DateTime? DueDate
        {
            get
            {
                return this.dueDate;
            }
            set
            {
                this.dueDate = value;
            }
        }

        public string Surname
        {
            get
            {
                return this.surname;
            }
            set
            {
                this.surname = value;
            }
        }

        public string FirstNames
        {
            get
            {
                return this.firstNames;
            }
            set
            {
                this.firstNames = value;
            }
        }

        /// <summary>
        /// Read-only and rebuilt on every read from the current FirstNames and Surname, with the
        /// string returned by i.ls(939016187) placed between them. Nothing is cached, so later
        /// changes to either name show up at once. C# concatenation treats a null part as empty.
        /// With FirstNames null, the result starts with the middle string followed by Surname. With
        /// both names null, it is only the middle string.
        /// </summary>
        public string BorrowerName
        {
            get
            {
                return this.FirstNames + i.ls(939016187) + this.Surname;
            }
        }

        public string ClsCode
        {
            get
            {
                return this.clsCode;
            }
            set
            {
                this.clsCode = value;
            }
        }

        public string ClsDescription
        {
            get
            {
                return this.clsDescription;
            }
            set
            {
                this.clsDescription = value;
            }
        }

        /// <summary>
        /// A plain bool, so a new instance reads as false until it is set.
        /// </summary>
        public bool ReferenceInd
        {
            get
            {
                return this.referenceInd;
            }
            set
            {
                this.referenceInd = value;
            }
        }

        public short? YearNoMinAllowed
        {
            get
            {
                return this.yearNoMinAllowed;
            }
            set
            {
                this.yearNoMinAllowed = value;
            }
        }

        public string LibraryCode
        {
            get
            {
                return this.libraryCode;
            }
            set
            {
                this.libraryCode = value;
            }
        }

        /// <summary>
        /// The getter prefers the stored description and falls back to LibraryCode when the
        /// description is null or empty.
        /// </summary>
        public string LibraryDescription
        {
            get
            {
                // Length <= 0 can only be true for an empty string. For example, a description of
                // "" with code "MAIN" returns "MAIN". A description of " " is returned as it is,
                // because whitespace is not tested. If both the description and the code are null,
                // the result is null.
                return ((this.libraryDescription == null) || (this.libraryDescription.Length <= 0)) ? this.LibraryCode : this.libraryDescription;
            }
            set
            {
                this.libraryDescription = value;
            }
        }

        public string LocnCode
        {
            get
            {
                return this.locnCode;
            }
            set
            {
                this.locnCode = value;
            }
        }

        /// <summary>
        /// Uses the same fallback rule as LibraryDescription, returning LocnCode when the stored
        /// location description is null or empty.
        /// </summary>
        public string LocnDescription
        {
            get
            {
                return ((this.locnDescription == null) || (this.locnDescription.Length <= 0)) ? this.LocnCode : this.locnDescription;
            }
            set
            {
                this.locnDescription = value;
            }
        }

        public string Author
        {
            get
            {
                return this.author;
            }
            set
            {
                this.author = value;
            }
        }

        public string ClassCode
        {
            get
            {
                return this.classCode;
            }
            set
            {
                this.classCode = value;
            }
        }

        public string SubjectDescription
        {
            get
            {
                return this.subjectDescription;
            }
            set
            {
                this.subjectDescription = value;
            }
        }

        public string FormatCode
        {
            get
            {
                return this.formatCode;
            }
            set
            {
                this.formatCode = value;
            }
        }

        public string MediaCode
        {
            get
            {
                return this.mediaCode;
            }
            set
            {
                this.mediaCode = value;
            }
        }

        public string SchemeCode
        {
            get
            {
                return this.schemeCode;
            }
            set
            {
                this.schemeCode = value;
            }
        }

        /// <summary>
        /// Returns FormatCode when the stored format description is null or empty, otherwise the
        /// stored text unchanged.
        /// </summary>
        public string FormatDescription
        {
            get
            {
                return ((this.formatDescription == null) || (this.formatDescription.Length <= 0)) ? this.FormatCode : this.formatDescription;
            }
            set
            {
                this.formatDescription = value;
            }
        }

        /// <summary>
        /// Returns MediaCode when the stored media description is null or empty, otherwise the
        /// stored text unchanged.
        /// </summary>
        public string MediaDescription
        {
            get
            {
                return ((this.mediaDescription == null) || (this.mediaDescription.Length <= 0)) ? this.MediaCode : this.mediaDescription;
            }
            set
            {
                this.mediaDescription = value;
            }
        }

        /// <summary>
        /// Returns SchemeCode when the stored scheme description is null or empty, otherwise the
        /// stored text unchanged.
        /// </summary>
        public string SchemeDescription
        {
            get
            {
                return ((this.schemeDescription == null) || (this.schemeDescription.Length <= 0)) ? this.SchemeCode : this.schemeDescription;
            }
            set
            {
                this.schemeDescription = value;
            }
        }

        public string SeriesDescription
        {
            get
            {
                return this.seriesDescription;
            }
            set
            {
                this.seriesDescription = value;
            }
        }

        public string LevelNo
        {
            get
            {
                return this.levelNo;
            }
            set
            {
                this.levelNo = value;
            }
        }

        public string PublisherName
        {
            get
            {
                return this.publisherName;
            }
            set
            {
                this.publisherName = value;
            }
        }

        public short? PublicationYear
        {
            get
            {
                return this.publicationYear;
            }
            set
            {
                this.publicationYear = value;
            }
        }

        public decimal? Price
        {
            get
            {
                return this.price;
            }
            set
            {
                this.price = value;
            }
        }

        public string CreatedBy
        {
            get
            {
                return this.createdBy;
            }
            set
            {
                this.createdBy = value;
            }
        }

        public DateTime? DateCreated
        {
            get
            {
                return this.dateCreated;
            }
            set
            {
                this.dateCreated = value;
            }
        }

        public string UpdatedBy
        {
            get
            {
                return this.updatedBy;
            }
            set
            {
                this.updatedBy = value;
            }
        }

        public DateTime? LastUpdated
        {
            get
            {
                return this.lastUpdated;
            }
            set
            {
                this.lastUpdated = value;
            }
        }

        public string SourceLibrary
        {
            get
            {
                return this.sourceLibrary;
            }
            set
            {
                this.sourceLibrary = value;
            }
        }

        public string Tags
        {
            get
            {
                return this.tags;
            }
            set
            {
                this.tags = value;
            }
        }

        /// <summary>
        /// Stored independently of SubjectDescription; no property here combines or compares the
        /// two.
        /// </summary>
        public string SubjectDescription2
        {
            get
            {
                return this.subjectDescription2;
            }
            set
            {
                this.subjectDescription2 = value;
            }
        }

        /// <summary>
        /// Stored independently of ClassCode; setting one never changes the other.
        /// </summary>
        public string ClassCode2
        {
            get
            {
                return this.classCode2;
            }
            set
            {
                this.classCode2 = value;
            }
        }

        public string Illustrator
        {
            get
            {
                return this.illustrator;
            }
            set
            {
                this.illustrator = value;
            }
        }

        public string AccelReaderRef
        {
            get
            {
                return this.accelReaderRef;
            }
            set
            {
                this.accelReaderRef = value;
            }
        }
    }
}
