/*
 * Extends the transaction record with a loss-notes string; apart from the notes it adds no
 * behaviour and relies on the inherited properties and their computed values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    [Serializable()]
    public class TransViewLost : TransView
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String lostNotes;
        
        public TransViewLost()
        {
            
        }

        /// <summary>
        /// Copies the borrower, loan dates, audit stamps, book details, class, year and loss date
        /// from transView; other properties keep their defaults, and a null transView throws
        /// NullReferenceException.
        /// </summary>
        public TransViewLost(TransView transView)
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

        public String LostNotes
        {
            get
            {
                return lostNotes;
            }
            set
            {
                lostNotes = value;
            }
        }

        


    }
}
