using System.Collections.Generic;
using System.Globalization;

namespace TaldaTix.HTTPServices.Http
{
    /// <summary>
    /// Minimal stand-in for the RestSharp <c>RestRequest</c> type. Captures method,
    /// resource, headers, parameters and an optional JSON payload. The owning
    /// <see cref="RestClient"/> performs the actual HTTP exchange.
    /// </summary>
    public class RestRequest
    {
        private readonly List<KeyValuePair<string, string>> _headers = [];
        private readonly List<KeyValuePair<string, string>> _parameters = [];
        private readonly List<KeyValuePair<string, string>> _queryParameters = [];
        private readonly List<KeyValuePair<string, string>> _files = [];

        public RestRequest()
        {
        }

        public RestRequest(string resource, Method method = Method.Get)
        {
            Resource = resource;
            Method = method;
        }

        /// <summary>Path (appended to the client base URL) or absolute URL.</summary>
        public string Resource { get; set; }

        public Method Method { get; set; }

        public DataFormat RequestFormat { get; set; }

        /// <summary>Overrides the client-wide timeout for this request.</summary>
        public TimeSpan? Timeout { get; set; }

        /// <summary>Forces a multipart/form-data body even without files.</summary>
        public bool AlwaysMultipartFormData { get; set; }

        /// <summary>Serialized as the JSON body once set through <see cref="AddJsonBody"/>.</summary>
        internal object JsonBody { get; private set; }

        internal bool HasJsonBody { get; private set; }

        internal IReadOnlyList<KeyValuePair<string, string>> Headers => _headers;

        internal IReadOnlyList<KeyValuePair<string, string>> Parameters => _parameters;

        internal IReadOnlyList<KeyValuePair<string, string>> QueryParameters => _queryParameters;

        internal IReadOnlyList<KeyValuePair<string, string>> Files => _files;

        public RestRequest AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public RestRequest AddOrUpdateHeader(string name, string value)
        {
            _headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            return AddHeader(name, value);
        }

        /// <summary>Adds a body/form parameter.</summary>
        public RestRequest AddParameter(string name, object value)
        {
            _parameters.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
            return this;
        }

        /// <summary>Adds a URL query-string parameter.</summary>
        public RestRequest AddQueryParameter(string name, string value)
        {
            _queryParameters.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        /// <summary>Serializes <paramref name="body"/> as the request JSON payload.</summary>
        public RestRequest AddJsonBody(object body)
        {
            JsonBody = body;
            HasJsonBody = true;
            return this;
        }

        /// <summary>Attaches a file from disk (switches the body to multipart/form-data).</summary>
        public RestRequest AddFile(string name, string path)
        {
            _files.Add(new KeyValuePair<string, string>(name, path));
            return this;
        }
    }
}
