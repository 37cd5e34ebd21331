/*
 * Holds one tag entry for a catalogue item as a plain mutable record. Every property reads and
 * writes its own backing field, with no checks or conversions. A new instance starts with null
 * strings, false for IsbnLevelInd and DateTime.MinValue for DateCreated, so callers fill it
 * through the setters before use.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class CatalogueTagView
    {
        /// <summary>
        /// Each backing field carries DebuggerBrowsable Never, which hides it from debugger
        /// variable windows. A debugged instance then shows each value once, through its public
        /// property, rather than twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string isbn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string barcode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tagCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tagDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isbnLevelInd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;

        public CatalogueTagView()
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

        public string TagCode
        {
            get
            {
                return this.tagCode;
            }
            set
            {
                this.tagCode = value;
            }
        }

        public string TagDescription
        {
            get
            {
                return this.tagDescription;
            }
            set
            {
                this.tagDescription = value;
            }
        }

        /// <summary>
        /// A plain bool with no nullable form, so an instance that was never set reads as false and
        /// cannot be told apart from one explicitly set to false.
        /// </summary>
        public bool IsbnLevelInd
        {
            get
            {
                return this.isbnLevelInd;
            }
            set
            {
                this.isbnLevelInd = value;
            }
        }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue rather than null. Code that
        /// needs to detect a missing creation date has to test for that value.
        /// </summary>
        public DateTime DateCreated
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
    }
}
