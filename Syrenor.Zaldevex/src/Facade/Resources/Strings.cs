namespace Syrenor.Zaldevex.Facade.Resources
{
    /// <summary>
    /// Messages the facade managers hand back to the user.
    /// </summary>
    public static class Strings
    {
        public const string ALM_Facade_CantDeleteLost = "The Lost location cannot be deleted.";
        public const string ALM_Facade_LocationInUse = "This location still holds books and cannot be deleted.";
    }
}
