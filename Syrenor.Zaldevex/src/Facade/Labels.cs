namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// The reasons a delete is refused, as shown to the user. Some are followed by the school's
    /// own word for a class.
    /// </summary>
    public static class Labels
    {
        public const string SomeBooksHaveThisStatus = "Some books have this status";
        public const string SomeMembersOfA = "Some members of a ";
        public const string SomeOf = "Some of the borrowers are in this ";
        public const string SomeTransactionsForA = "Some transactions for a ";
    }
}
