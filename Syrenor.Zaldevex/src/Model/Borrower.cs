/*
 * Holds a borrower record: identity, class codes for this and next year, audit fields, login data
 * and optional per-borrower limits for books, reservations, renewals and losses. Read-only
 * properties build display names from FirstNames, Surname and ClsCode, with ClassShortName resting
 * on BorrowerName.
 */
using System;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    public class Borrower
    {
        #region Properties

        public long PersonId
        {
            get;
            set;
        }

        public string FirstNames
        {
            get;
            set;
        }

        public string Surname
        {
            get;
            set;
        }

        public string Gender
        {
            get;
            set;
        }

        public string ClsCode
        {
            get;
            set;
        }

        public string ClsCodeNextYear
        {
            get;
            set;
        }

        public bool DeletedInd
        {
            get;
            set;
        }

        public string Notes
        {
            get;
            set;
        }

        public DateTime? DateCreated
        {
            get;
            set;
        }

        public string CreatedBy
        {
            get;
            set;
        }

        public DateTime? LastUpdated
        {
            get;
            set;
        }

        public string UpdatedBy
        {
            get;
            set;
        }

        public string Barcode
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }

        public string PasswordHash
        {
            get;
            set;
        }

        #region LimitSupport

        /// <summary>
        /// The limit properties are nullable, so a borrower may have no value recorded for any of
        /// them.
        /// </summary>
        public int? BooksAllowed
        {
            get;
            set;
        }

        public int? ReservationsAllowed
        {
            get;
            set;
        }

        public int? RenewalsAllowed
        {
            get;
            set;
        }

        public int? LossesAllowed
        {
            get;
            set;
        }

        #endregion LimitSupport

        #endregion Properties

        #region Readonlys

        public string BorrowerName
        {
            get
            {
                // Gives "Surname, FirstNames", e.g. "Smith, Jo", or just the surname when
                // FirstNames is null, empty or whitespace, matching BorrowedNotReviewedViewModel.
                return string.IsNullOrWhiteSpace(FirstNames) ? Surname : Surname + ", " + FirstNames;
            }
        }

        public string BorrowerNameFirstNameFirst
        {
            get
            {
                // Same fallback with the order reversed, e.g. "Jo, Smith".
                return string.IsNullOrWhiteSpace(FirstNames) ? Surname : FirstNames + ", " + Surname;
            }
        }

        public string ClassShortName
        {
            get
            {
                // Joins the class code and BorrowerName with a space and passes the result to the
                // Truncate extension with 20; for ClsCode "7B" and "Smith, Jo" the text is "7B
                // Smith, Jo", 12 characters. A null ClsCode leaves a leading space.
                return $"{ClsCode} {BorrowerName}".Truncate(20);
            }
        }
        #endregion Readonlys
    }
}
