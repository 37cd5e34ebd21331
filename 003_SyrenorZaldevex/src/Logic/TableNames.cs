namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Table names for SQL built in the logic classes.
    /// </summary>
    public static class TableNames
    {
        public const string BD_CLASSES = "Bd_Class";
    }
}
