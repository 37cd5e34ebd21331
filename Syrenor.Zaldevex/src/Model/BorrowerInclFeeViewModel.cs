/*
 * A Borrower with a fee amount added for views that list fees.
 */
namespace Syrenor.Zaldevex.Model
{
    public class BorrowerInclFeeViewModel : Borrower
    {
        public decimal FeePaidAmount { get; set; }
    }
}
