/*
 * Turns RestRequest objects into HttpRequestMessage instances, sends them over one process-wide
 * HttpClient and copies status, headers and decoded body into a RestResponse. Get calls Execute,
 * which blocks on ExecuteAsync; ExecuteAsync builds the message through BuildMessage, which uses
 * BuildUri for the address and BuildContent for the body, then decodes the reply with
 * DecodeContent. Each call gets its own timeout through a linked cancellation source. The static
 * client and JSON options are shared by all instances, while each instance keeps only its base URL
 * and optional timeout.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace TaldaTix.HTTPServices.Http
{
    /// <summary>
    /// Minimal stand-in for the RestSharp <c>RestClient</c> type.
    /// Executes <see cref="RestRequest"/> instances over a shared <see cref="HttpClient"/>,
    /// with synchronous <c>Execute</c>/<c>Get</c> call sites and
    /// <see cref="ExecuteAsync"/> for async ones. <c>Execute</c> and
    /// <see cref="ExecuteAsync"/> report transport failures through
    /// <see cref="RestResponse.ErrorException"/> rather than throwing.
    /// </summary>
    public class RestClient
    {
        /// <summary>
        /// Last fallback in ExecuteAsync, used only when neither the request nor the client options
        /// set a timeout.
        /// </summary>
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(100);

        /// <summary>
        /// Web defaults give camelCase property names; these options apply only when the JSON body
        /// is not already a string.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

        /// <summary>
        /// Shared by every RestClient instance, so its handler settings apply to all of them and
        /// per-request headers go on each message instead.
        /// </summary>
        private static readonly HttpClient SharedHttpClient = CreateHttpClient();

        private readonly string _baseUrl;
        /// <summary>
        /// Null when built from a bare base URL, which leaves the request timeout or DefaultTimeout
        /// to decide.
        /// </summary>
        private readonly TimeSpan? _timeout;

        public RestClient(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public RestClient(RestClientOptions options)
        {
            _baseUrl = options.BaseUrl;
            _timeout = options.Timeout;
        }

        /// <summary>
        /// Synchronous counterpart of <see cref="ExecuteAsync"/> using the request's own
        /// method (transport failures captured via <see cref="RestResponse.ErrorException"/>).
        /// </summary>
        public RestResponse Execute(RestRequest request)
            => Task.Run(() => ExecuteAsync(request)).GetAwaiter().GetResult();

        /// <summary>
        /// Synchronous GET counterpart that throws on transport failure or a non-success
        /// status, mirroring the RestSharp call <c>Get(request)</c>.
        /// </summary>
        public RestResponse Get(RestRequest request)
        {
            // Overwrites the method on the caller's request object, so a request reused later
            // stays GET.
            request.Method = Method.Get;
            RestResponse response = Execute(request);

            // A timeout arrives here as the TimeoutException wrapper built in ExecuteAsync.
            if (response.ErrorException != null)
            {
                throw response.ErrorException;
            }

            // A 404 with no transport error reaches here and throws with the message "Response
            // status: 404 Not Found".
            if (!response.IsSuccessful)
            {
                throw new HttpRequestException(
                    $"Response status: {(int)response.StatusCode} {response.StatusDescription}");
            }

            return response;
        }

        /// <summary>
        /// Executes a request. Never throws for HTTP error statuses; transport and
        /// timeout failures are reported through <see cref="RestResponse.ErrorException"/>.
        /// </summary>
        public async Task<RestResponse> ExecuteAsync(RestRequest request, CancellationToken cancellationToken = default)
        {
            // Created before the try so a failed call still returns a response, with StatusCode 0
            // and null Content.
            RestResponse response = new();

            using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            // Precedence is request, then client, then default: a request with no timeout on a
            // client built with 30-second options cancels after 30 seconds.
            cts.CancelAfter(request.Timeout ?? _timeout ?? DefaultTimeout);

            try
            {
                using HttpRequestMessage message = BuildMessage(request);
                using HttpResponseMessage httpResponse = await SharedHttpClient
                    .SendAsync(message, cts.Token)
                    .ConfigureAwait(false);

                // Error statuses such as 4xx and 5xx are recorded here, because SendAsync does not
                // throw for them.
                response.StatusCode = httpResponse.StatusCode;
                response.StatusDescription = httpResponse.ReasonPhrase;
                // The whole body is buffered in memory before it is decoded.
                response.RawBytes = await httpResponse.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                response.ContentType = httpResponse.Content.Headers.ContentType?.MediaType;
                response.Content = DecodeContent(response.RawBytes, httpResponse.Content.Headers.ContentType?.CharSet);
            }
            catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
            {
                // The filter is true only when the caller's token was not cancelled, so only the
                // internal timer becomes a timeout. A cancellation by the caller falls through to
                // the general catch and is stored as it is.
                response.ErrorException = new TimeoutException("Request timed out.", ex);
            }
            catch (Exception ex)
            {
                // Also catches failures from BuildMessage, such as an unreadable file or a
                // malformed URI, so these are reported rather than thrown.
                response.ErrorException = ex;
            }

            return response;
        }

        private HttpRequestMessage BuildMessage(RestRequest request)
        {
            // For GET, DELETE and HEAD the body parameters move into the query string, and
            // BuildContent then builds no form body for them.
            bool isGetStyle = request.Method == Method.Get
                              || request.Method == Method.Delete
                              || request.Method == Method.Head;

            // Copies the list so the request's own lists stay unchanged; query parameters come
            // first, then body parameters.
            List<KeyValuePair<string, string>> queryParameters = new(request.QueryParameters);
            if (isGetStyle)
            {
                queryParameters.AddRange(request.Parameters);
            }

            HttpRequestMessage message = new(ToHttpMethod(request.Method), BuildUri(request.Resource, queryParameters));

            // The Accept header is set on the request itself.
            foreach (KeyValuePair<string, string> header in request.Headers)
            {
                // The return value is ignored, so a header the request headers reject is dropped
                // without error, while repeated names are all sent.
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            message.Content = BuildContent(request, isGetStyle);
            return message;
        }

        private static HttpContent BuildContent(RestRequest request, bool isGetStyle)
        {
            // Empty for GET-style requests because BuildMessage has already moved these parameters
            // into the URL.
            List<KeyValuePair<string, string>> parameters = isGetStyle
                ? []
                : new List<KeyValuePair<string, string>>(request.Parameters);

            // Precedence is multipart, then JSON, then URL-encoded form: with files or forced
            // multipart, any JSON body is left out.
            if (request.Files.Count > 0 || request.AlwaysMultipartFormData)
            {
                MultipartFormDataContent form = new();

                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    // A null value is sent as an empty part, not skipped.
                    form.Add(new StringContent(parameter.Value ?? string.Empty), parameter.Key);
                }

                foreach (KeyValuePair<string, string> file in request.Files)
                {
                    // Reads the whole file when the message is built; a missing path throws, and
                    // ExecuteAsync stores that as ErrorException.
                    ByteArrayContent fileContent = new(File.ReadAllBytes(file.Value));
                    fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    form.Add(fileContent, file.Key, Path.GetFileName(file.Value));
                }

                return form;
            }

            if (request.HasJsonBody)
            {
                // A string body is sent as is, since serializing it again would wrap it in JSON
                // quotes.
                string json = request.JsonBody is string raw
                    ? raw
                    : JsonSerializer.Serialize(request.JsonBody, JsonOptions);

                return new StringContent(json, Encoding.UTF8)
                {
                    Headers = { ContentType = new MediaTypeHeaderValue("application/json") { CharSet = "utf-8" } }
                };
            }

            if (parameters.Count > 0)
            {
                return new FormUrlEncodedContent(parameters);
            }

            // No parameters, files or JSON body means the message carries no content.
            return null;
        }

        private Uri BuildUri(string resource, List<KeyValuePair<string, string>> queryParameters)
        {
            string url;

            if (string.IsNullOrEmpty(resource))
            {
                url = _baseUrl;
            }
            else if (Uri.TryCreate(resource, UriKind.Absolute, out Uri absolute)
                     && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps))
            {
                // An absolute http or https resource replaces the base URL; other schemes fall
                // through and are joined onto the base.
                url = resource;
            }
            else
            {
                // Trimming on both sides leaves exactly one slash: a base ending in "v1/" with
                // resource "/items" gives "v1/items".
                url = $"{_baseUrl.TrimEnd('/')}/{resource.TrimStart('/')}";
            }

            if (queryParameters.Count > 0)
            {
                // Keys and values are percent-escaped: key "a b" with value "x&y" becomes
                // "a%20b=x%26y".
                string query = string.Join("&", queryParameters.Select(
                    p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
                // If the resource already has a query string, the new pairs are joined to it with
                // "&".
                url += (url.Contains('?') ? "&" : "?") + query;
            }

            // Throws for a malformed URL; ExecuteAsync catches this and stores it on the response.
            return new Uri(url);
        }

        private static string DecodeContent(byte[] rawBytes, string charset)
        {
            if (rawBytes is null)
            {
                return null;
            }

            // UTF-8 is used when the Content-Type header has no charset.
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(charset))
            {
                try
                {
                    // Quotes around the charset token are stripped before lookup, since a quoted
                    // name would not be found.
                    encoding = Encoding.GetEncoding(charset.Trim('"'));
                }
                catch (ArgumentException)
                {
                    // Unknown charset token — fall back to UTF-8.
                }
            }

            return encoding.GetString(rawBytes);
        }

        /// <summary>
        /// Unrecognised Method values are sent as GET.
        /// </summary>
        private static HttpMethod ToHttpMethod(Method method) => method switch
        {
            Method.Post => HttpMethod.Post,
            Method.Put => HttpMethod.Put,
            Method.Delete => HttpMethod.Delete,
            Method.Head => HttpMethod.Head,
            Method.Options => HttpMethod.Options,
            Method.Patch => new HttpMethod("PATCH"),
            _ => HttpMethod.Get
        };

        private static HttpClient CreateHttpClient()
        {
            // Cookies are disabled so the shared client does not carry cookies from one call to
            // another.
            HttpClient client = new(new HttpClientHandler
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip
                                         | System.Net.DecompressionMethods.Deflate,
                UseCookies = false
            });

            // Per-request timeouts drive cancellation; disable the client-level one.
            client.Timeout = Timeout.InfiniteTimeSpan;
            client.DefaultRequestHeaders.UserAgent.ParseAdd(KnownHeaders.UserAgentProduct);
            return client;
        }
    }
}
