/// <summary>
/// Exposes an Initialize method whose body does nothing when called.
/// </summary>
public static class Startup
{
    public static void Initialize()
    {
    }
}
