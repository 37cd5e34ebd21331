/// <summary>
/// The code's table of hidden strings. The table itself does not ship, so an id is not decoded:
/// it comes back as its number, as text.
/// </summary>
internal static class i
{
    internal static string ls(int id)
    {
        return id.ToString();
    }
}
