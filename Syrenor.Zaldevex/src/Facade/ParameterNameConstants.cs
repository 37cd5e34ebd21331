namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// Parameter names used with the filters in FilterConstants.
    /// </summary>
    public static class ParameterNameConstants
    {
        public const string Isbn = "@Isbn";
    }
}
