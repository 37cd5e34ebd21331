/// <summary>
/// The code's table of hidden strings. The table itself does not ship, so an id is not decoded:
/// it comes back as its number, as text.
/// </summary>
internal static class ConfigCache
{
    internal static string bc(int id)
    {
        return id.ToString();
    }
}
