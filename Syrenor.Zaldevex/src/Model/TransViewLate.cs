/*
 * Extends the transaction record with late-return notes and a signed count of days between the due
 * date and the return date. A copy constructor builds it from an existing TransView, and DaysLate
 * works only once a return date is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    [Serializable()]
    public class TransViewLate: TransView
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String lateNotes;
        
        public TransViewLate()
        {
            
        }

        /// <summary>
        /// Copies the borrower, loan dates, audit stamps, book details, class, year and loss date
        /// from transView; properties not assigned here keep their defaults, and a null transView
        /// throws NullReferenceException.
        /// </summary>
        public TransViewLate(TransView transView)
        {
            TrnId = transView.TrnId;
            Barcode = transView.Barcode;
            PersonId = transView.PersonId;
            FirstNames = transView.FirstNames;
            Surname = transView.Surname;
            DateBorrowed = transView.DateBorrowed;
            DueDate = transView.DueDate;
            DateReturned = transView.DateReturned;
            DateCreated = transView.DateCreated;
            CreatedBy = transView.CreatedBy;
            LastUpdated = transView.LastUpdated;
            UpdatedBy = transView.UpdatedBy;
            Isbn = transView.Isbn;
            Title = transView.Title;
            Author = transView.Author;
            SubjectDescription = transView.SubjectDescription;
            ClassCode = transView.ClassCode;
            Gender = transView.Gender;
            ClsCode = transView.ClsCode;
            YearCode = transView.YearCode;
            YearNo = transView.YearNo;
            DateLost = transView.DateLost;


        }

        public String LateNotes
        {
            get
            {
                return lateNotes;
            }
            set
            {
                lateNotes = value;
            }
        }

        /// <summary>
        /// Throws when DateReturned is null; otherwise whole days from due date to return,
        /// truncated toward zero with no floor, so a return 2.5 days after the due date gives 2 and
        /// a return a day or more early gives a negative number.
        /// </summary>
        public int DaysLate
        {
            get
            {
                if (DateReturned == null)
                {
                    throw new Exception(String.Format("No days late for this book as it has not been returned {0}"
                        , TrnId));
                }
                var daysLate = ((DateTime)DateReturned).Subtract(DueDate).Days;
                return daysLate;
            }
        }

    }
}
