/*
 * Holds the text the book manager builds its queries, history rows and delete refusals from: a
 * parameterised ISBN filter, location and status codes, history names, and message fragments meant
 * to be joined with other text.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// The filters, codes, history names and messages the book manager works with.
    /// </summary>
    public static class FilterConstants
    {
        /// <summary>
        /// The value must be supplied under the parameter name ParameterNameConstants.Isbn.
        /// </summary>
        public const string IsbnFilter = "Isbn = @Isbn";
        public const string Illustrator = "Illustrator";
        public const string CsssLocnCode = "CSSS";
        public const string WithdrawnStatus = BdCatalogueStatus.CatStatusCodeWithdrawn;

        public const string Library = "Library";
        public const string CatalogueItem = "Catalogue item";
        public const string Withdrawn = "Withdrawn";

        public const string Transactions = "Transactions";
        public const string Reviews = "Reviews";
        public const string Reservations = "Reservations";
        /// <summary>
        /// Begins with a space so it can follow one of the names above, e.g. "Reviews exist for
        /// this book, so it cannot be deleted."
        /// </summary>
        public const string Lock = " exist for this book, so it cannot be deleted.";

        public const string ItIsAvailableNow = "It is available now: ";
        public const string TheyAreAvailableNow = "They are available now: ";
        public const string SomeAreAvailableNow = "Some are available now: ";
        public const string ItIsAvailableLibraryOnly = "It is available in the library: ";
    }
}
