/*
 * Per-borrower summary record holding name, gender, first and last borrowing dates and two counts,
 * all simple settable values. The one computed getter, BorrowerName, puts the surname first and
 * leaves out first names that are blank.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    public class TransViewPerson
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String surname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String firstNames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String gender;
        /// <summary>
        /// Both borrowing dates are nullable, so a person with no recorded loan can hold null
        /// rather than DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? firstBorrowedDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastBorrowedDate;
        /// <summary>
        /// Plain counts with no link between them; nothing here checks that BooksOutstanding stays
        /// within BooksBorrowed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int booksBorrowed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int booksOutstanding;

        /// <summary>
        /// Starts with null strings and dates and zero counts.
        /// </summary>
        public TransViewPerson()
        {
            
        }

        public String Surname
        {
            get
            {
                return surname;
            }
            set
            {
                surname = value;
            }
        }

        public String FirstNames
        {
            get
            {
                return firstNames;
            }
            set
            {
                firstNames = value;
            }
        }

        public String Gender
        {
            get
            {
                return gender;
            }
            set
            {
                gender = value;
            }
        }

         public DateTime? FirstBorrowedDate
        {
            get
            {
                return firstBorrowedDate;
            }
            set
            {
                firstBorrowedDate = value;
            }
        }

         public DateTime? LastBorrowedDate
        {
            get
            {
                return lastBorrowedDate;
            }
            set
            {
                lastBorrowedDate = value;
            }
        }

         public int BooksBorrowed
         {
            get
            {
                return booksBorrowed;
            }
            set
            {
                booksBorrowed = value;
            }
        }

         public int BooksOutstanding
         {
            get
            {
                return booksOutstanding;
            }
            set
            {
                booksOutstanding = value;
            }
        }

         /// <summary>
         /// Uses IsNullOrWhiteSpace, so first names of only spaces count as missing: "Doe" with
         /// "Jane" gives "Doe, Jane", with "  " or null gives "Doe"; a null Surname with first
         /// names gives ", Jane" because concatenation treats null as empty.
         /// </summary>
         public string BorrowerName
         {
             get
             {
                 return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames;
             }
         }

         


    }
}
