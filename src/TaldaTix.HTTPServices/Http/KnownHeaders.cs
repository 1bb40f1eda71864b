namespace TaldaTix.HTTPServices.Http
{
    /// <summary>Header names and values that <see cref="RestClient"/> sets itself.</summary>
    public static class KnownHeaders
    {
        public const string Accept = "Accept";

        public const string UserAgentProduct = "TaldaTix";
    }
}
