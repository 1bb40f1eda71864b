namespace TaldaTix.HTTPServices.Http
{
    /// <summary>
    /// Settings handed to <see cref="RestClient"/>: the base URL and the client-wide timeout.
    /// RestClient never throws for HTTP errors, so the two error flags only keep the call sites.
    /// </summary>
    public class RestClientOptions
    {
        public RestClientOptions(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; set; }

        public TimeSpan? Timeout { get; set; }

        public bool ThrowOnAnyError { get; set; }

        public bool FailOnDeserializationError { get; set; }
    }
}
