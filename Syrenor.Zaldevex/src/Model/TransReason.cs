/*
 * Names the reasons a transaction can be refused, such as missing barcodes, issue or reservation
 * state, limits, holidays, age and unpaid lost books.
 */
namespace Syrenor.Zaldevex.Model
{
    public enum TransReason
    {
        /// <summary>
        /// Success is the first member, so its value is 0 and an unset TransReason reads as
        /// Success.
        /// </summary>
        Success,
        BarcodeDoesNotExist,
        BookAlreadyIssued,
        BookAlreadyIssuedToYou,
        BookIsReserved,
        BookIsReservedForYou,
        LimitReached,
        BookNotIssued,
        BookNotIssuedToYou,
        HolidayBefore,
        HolidayAfter,
        CannotIssueReferenceBook,
        CannotIssueDueToAge,
        CannotIssueNotActive,
        Duplicate,
        TermDataNotSetup,
        BorrowerHasNotPaid,
        BookInQuarantine
    }
}
