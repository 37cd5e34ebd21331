namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// What the screen has done to a note it hands back: added it, or changed it.
    /// </summary>
    public static class TransactionAction
    {
        public const string New = "New";
        public const string Edit = "Edit";
    }
}
