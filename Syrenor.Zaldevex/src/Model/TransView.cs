/*
 * Flat record of one borrowing transaction that collects loan dates, borrower name and class, book
 * details, library and location, and damage and loss information into settable properties. Most
 * properties just store a value. A few computed getters derive display text or day counts from the
 * others: a joined borrower name, code-or-description fallbacks, a genre prefix of the class code,
 * a title cut to 20 characters, days borrowed up to return or loss, and days overdue measured
 * against the current local clock. The computed getters read only other properties of the same
 * instance, so they reflect whatever has been set when they are called.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// Marked ExcludeFromCodeCoverage, so coverage tools leave it out of their totals.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TransView
    {
        /// <summary>
        /// Every backing field is hidden with DebuggerBrowsable(Never), so the debugger shows the
        /// public properties, including the computed ones, instead of a duplicate list of raw
        /// fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int64 trnId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String barcode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int64> personId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String firstNames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String surname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateBorrowed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dueDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<DateTime> dateReturned;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<DateTime> dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<DateTime> lastUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string updatedBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String isbn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String author;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String subjectDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String classCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string gender;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string clsCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string clsDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String yearCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int16> yearNo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<DateTime> dateLost;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String fictionNonFiction;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool searchInd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String libraryCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String libraryDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String locnCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String locnDescription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> price;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int16> librarySortOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int16> clsSortOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int16> locnSortOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool damaged;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string damageRecordedBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<DateTime> damageDateEntered;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<bool> damagedRepairable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string returnedBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string lossRecordedBy;

        /// <summary>
        /// Leaves every field at its default: null references and nullables, false booleans, zero
        /// TrnId and DateTime.MinValue for both non-nullable dates; callers fill the properties
        /// afterwards.
        /// </summary>
        public TransView()
        {
            
        }

        public Int64 TrnId
        {
            get
            {
                return trnId;
            }
            set
            {
                trnId = value;
            }
        }

        public String Barcode
        {
            get
            {
                return barcode;
            }
            set
            {
                barcode = value;
            }
        }

        public Nullable<Int64> PersonId
        {
            get
            {
                return personId;
            }
            set
            {
                personId = value;
            }
        }

        public string FirstNames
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

        public string Surname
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

        /// <summary>
        /// Joins first names and surname with one space and no trimming; concatenation turns a null
        /// part into empty text, so FirstNames null with Surname "Doe" gives " Doe", and both null
        /// give a single space.
        /// </summary>
        public string BorrowerName
        {
            get
            {
                return FirstNames + " " + Surname;
            }
        }

        /// <summary>
        /// Start point for DaysBorrowed; being non-nullable, an instance that never had it set uses
        /// DateTime.MinValue here.
        /// </summary>
        public DateTime DateBorrowed
        {
            get
            {
                return dateBorrowed;
            }
            set
            {
                dateBorrowed = value;
            }
        }

        /// <summary>
        /// DaysOverdue counts from this value; it is non-nullable, so an unset instance measures
        /// overdue days from DateTime.MinValue and reports a very large count.
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
            }
        }

        /// <summary>
        /// Null means not yet returned; DaysOverdue also treats DateTime.MinValue as not returned,
        /// while DaysBorrowed treats only null that way.
        /// </summary>
        public DateTime? DateReturned
        {
            get
            {
                return dateReturned;
            }
            set
            {
                dateReturned = value;
            }
        }

        /// <summary>
        /// Whole days between borrowing and the end of the loan, or 0 while the loan has neither a
        /// return nor a loss date.
        /// </summary>
        public Int16 DaysBorrowed
        {
            get
            {
                // The return date wins over the loss date; the loss date is used only when there
                // is no return date, and only null counts as missing here.
                DateTime? dateEnd = DateReturned ?? DateLost;
                // TotalDays is fractional and the Int16 cast drops the fraction toward zero:
                // borrowed at noon and returned two days later at 18:00 is 2.25 days, giving 2; an
                // end date a day or more before the borrow date gives a negative count.
                return dateEnd == null ? (Int16)0 : (Int16)((DateTime)dateEnd - DateBorrowed).TotalDays;
            }
        }


     
        /// <summary>
        /// Creation and last-update stamps with their user names; all four are optional and none of
        /// the computed getters read them.
        /// </summary>
        public Nullable<DateTime> DateCreated
        {
            get
            {
                return dateCreated;
            }
            set
            {
                dateCreated = value;
            }
        }

        public string CreatedBy
        {
            get
            {
                return createdBy;
            }
            set
            {
                createdBy = value;
            }
        }

        public Nullable<DateTime> LastUpdated
        {
            get
            {
                return lastUpdated;
            }
            set
            {
                lastUpdated = value;
            }
        }

        public string UpdatedBy
        {
            get
            {
                return updatedBy;
            }
            set
            {
                updatedBy = value;
            }
        }

        

        public String Isbn
        {
            get
            {
                return isbn;
            }
            set
            {
                isbn = value;
            }
        }
        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public String Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
            }
        }
        public String SubjectDescription
        {
            get
            {
                return subjectDescription;
            }
            set
            {
                subjectDescription = value;
            }
        }
        /// <summary>
        /// Source of Genre, which keeps only the part before the first point.
        /// </summary>
        public String ClassCode
        {
            get
            {
                return classCode;
            }
            set
            {
                classCode = value;
            }
        }

        public string Gender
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

        /// <summary>
        /// ClsOrDescription falls back to this code when ClsDescription is null or empty.
        /// </summary>
        public string ClsCode
        {
            get
            {
                return clsCode;
            }
            set
            {
                clsCode = value;
            }
        }

        public string ClsDescription
        {
            get
            {
                return clsDescription;
            }
            set
            {
                clsDescription = value;
            }
        }

        /// <summary>
        /// Prefers the description, and an empty string counts as missing too: a code "7B" with
        /// description "" shows "7B"; when both are missing the result is whatever ClsCode holds,
        /// possibly null.
        /// </summary>
        public string ClsOrDescription
        {
            get
            {
                return string.IsNullOrEmpty(ClsDescription) ? ClsCode : ClsDescription;
            }
        }

        public String YearCode
        {
            get
            {
                return yearCode;
            }
            set
            {
                yearCode = value;
            }
        }
        public Nullable<Int16> YearNo
        {
            get
            {
                return yearNo;
            }
            set
            {
                yearNo = value;
            }
        }

        /// <summary>
        /// Null means not lost; DaysOverdue treats DateTime.MinValue as not lost too, and
        /// DaysBorrowed uses this only when DateReturned is null.
        /// </summary>
        public Nullable<DateTime> DateLost
        {
            get
            {
                return dateLost;
            }
            set
            {
                dateLost = value;
            }
        }

        /// <summary>
        /// Null once the loan has ended by return or loss; otherwise whole days past the due date
        /// as of now, floored at 0.
        /// </summary>
        public int? DaysOverdue
        {
            get
            {
                // A return date counts only when it is set and not DateTime.MinValue, so a
                // DateTime.MinValue return date is treated as no return and overdue days keep
                // counting.
                if ((DateReturned != null) && (DateReturned != DateTime.MinValue))
                {
                    return null;
                }
                // Checked after the return date, so a loan that is both returned and lost is still
                // null; the same DateTime.MinValue rule applies.
                if ((DateLost != null) && (DateLost != DateTime.MinValue))
                {
                    return null;
                }
                // Reads the local clock on each call, so the value changes over time and is never
                // stored.
                var nowIs = DateTime.Now;
                // TimeSpan.Days keeps whole days and drops the rest toward zero: due 36 hours ago
                // gives 1, due 12 hours ahead gives 0, due 36 hours ahead gives -1.
                var daysOverdue = nowIs.Subtract(DueDate).Days;
                // A loan not yet due gives a negative difference, which is reported as 0.
                return daysOverdue < 0 ? 0 : daysOverdue;
            }
        }

        public String FictionNonFiction
        {
            get
            {
                return fictionNonFiction;
            }
            set
            {
                fictionNonFiction = value;
            }
        }

        /// <summary>
        /// Returns String.Empty, never null, when ClassCode is null or empty.
        /// </summary>
        public string Genre
        {
            get
            {
                var classCode = ClassCode;
                if (string.IsNullOrEmpty(classCode))
                {
                    return string.Empty;
                }
                // Finds the first point with an invariant-culture comparison: "FIC.ADV.2" gives
                // "FIC", "NF" without a point is returned whole, and a code starting with a point
                // gives an empty genre.
                var ix = classCode.IndexOf(".", StringComparison.InvariantCulture);
                /* if it contains a point, only take from the part before the point */
                var genre = ix != -1 ? classCode.Substring(0, ix) : classCode;
                return genre;

            }
        }

        public bool SearchInd
        {
            get
            {
                return searchInd;
            }
            set
            {
                searchInd = value;
            }
        }

        public string LibraryCode
        {
            get
            {
                return libraryCode;
            }
            set
            {
                libraryCode = value;
            }
        }

        public String LibraryDescription
        {
            get
            {
                return libraryDescription;
            }
            set
            {
                libraryDescription = value;
            }
        }

        /// <summary>
        /// Same fallback as ClsOrDescription: LibraryDescription unless it is null or empty, else
        /// LibraryCode, which may itself be null.
        /// </summary>
        public String LibraryOrDescription
        {
            get
            {
                return string.IsNullOrEmpty(LibraryDescription) ? LibraryCode : LibraryDescription;
            }
        }



        public string LocnCode
        {
            get
            {
                return locnCode;
            }
            set
            {
                locnCode = value;
            }
        }

        public string LocnDescription
        {
            get
            {
                return locnDescription;
            }
            set
            {
                locnDescription = value;
            }
        }

        /// <summary>
        /// Location counterpart of that fallback: an empty or null LocnDescription gives LocnCode
        /// instead.
        /// </summary>
        public string LocnOrDescription
        {
            get
            {
                return string.IsNullOrEmpty(LocnDescription) ? LocnCode : LocnDescription;
            }
        }




        public Nullable<decimal> Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }

        /// <summary>
        /// The three sort-order values are optional Int16s for library, class and location; nothing
        /// in this class orders by them.
        /// </summary>
        public Nullable<Int16> LibrarySortOrder
        {
            get
            {
                return librarySortOrder;
            }
            set
            {
                librarySortOrder = value;
            }
        }

        public Nullable<Int16> ClsSortOrder
        {
            get
            {
                return clsSortOrder;
            }
            set
            {
                clsSortOrder = value;
            }
        }

        public Nullable<Int16> LocnSortOrder
        {
            get
            {
                return locnSortOrder;
            }
            set
            {
                locnSortOrder = value;
            }
        }

        /// <summary>
        /// The damage values that follow are set separately, so setting this flag alone leaves
        /// DamageRecordedBy, DamageDateEntered and DamagedRepairable as they were.
        /// </summary>
        public bool Damaged
        {
            get
            {
                return damaged;
            }
            set
            {
                damaged = value;
            }
        }

        public string DamageRecordedBy
        {
            get
            {
                return damageRecordedBy;
            }
            set
            {
                damageRecordedBy = value;
            }
        }

        public Nullable<DateTime> DamageDateEntered
        {
            get
            {
                return damageDateEntered;
            }
            set
            {
                damageDateEntered = value;
            }
        }

        public bool? DamagedRepairable
        {
            get
            {
                return damagedRepairable;
            }
            set
            {
                damagedRepairable = value;
            }
        }

        /// <summary>
        /// Title must be non-null; reading Length on a null Title throws NullReferenceException.
        /// </summary>
        public string TitleFirst20Chars
        {
            get
            {
                // Caps the length at 20: a 25-character title keeps its first 20 characters, an
                // 8-character title is returned whole.
                var length = Title.Length > 20 ? 20 : Title.Length;
                // An empty title gives String.Empty.
                var result = Title.Length == 0 ? String.Empty : Title.Substring(0, length);
                return result;
            }
        }

        /// <summary>
        /// User names recorded for the return and the loss; DaysOverdue and DaysBorrowed ignore
        /// them and go only by the dates.
        /// </summary>
        public string ReturnedBy
        {
            get
            {
                return returnedBy;
            }
            set
            {
                returnedBy = value;
            }
        }

        public string LossRecordedBy
        {
            get
            {
                return lossRecordedBy;
            }
            set
            {
                lossRecordedBy = value;
            }
        }
    }
}
