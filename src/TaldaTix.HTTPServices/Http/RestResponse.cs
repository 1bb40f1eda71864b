using System.Net;

namespace TaldaTix.HTTPServices.Http
{
    /// <summary>
    /// Minimal stand-in for the RestSharp <c>RestResponse</c> type.
    /// Exposes status, content, raw bytes and an error exception populated when the
    /// call failed.
    /// </summary>
    public class RestResponse
    {
        /// <summary>HTTP status code (0 when the call never reached the server).</summary>
        public HttpStatusCode StatusCode { get; internal set; }

        public string StatusDescription { get; internal set; }

        /// <summary>Response body decoded as text.</summary>
        public string Content { get; internal set; }

        /// <summary>Raw response body.</summary>
        public byte[] RawBytes { get; internal set; }

        public string ContentType { get; internal set; }

        public Exception ErrorException { get; internal set; }

        public string ErrorMessage => ErrorException?.Message;

        /// <summary>True for a transport-complete exchange with a 2xx status.</summary>
        public bool IsSuccessful => ErrorException == null
                                    && (int)StatusCode >= 200
                                    && (int)StatusCode <= 299;
    }
}
