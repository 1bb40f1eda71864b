using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTPServices.Auth
{
    public static class AuthenticatedHttpClient
    {
        private static readonly object _refreshLock = new object();

        /// <summary>
        /// Executes a REST request with automatic authentication and 401 retry.
        /// If the first attempt returns 401, attempts a silent token refresh and retries once.
        /// </summary>
        public static RestResponse Execute(string baseUrl, RestRequest request)
        {
            AddAuthHeader(request);

            var client = new RestClient(baseUrl);
            var response = client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                bool refreshed = TryRefreshToken();
                if (refreshed)
                {
                    AddAuthHeader(request);
                    response = client.Execute(request);
                }
            }

            return response;
        }

        /// <summary>
        /// Async version of Execute with authentication and 401 retry.
        /// </summary>
        public static async Task<RestResponse> ExecuteAsync(string baseUrl, RestRequest request, CancellationToken ct = default)
        {
            AddAuthHeader(request);

            var client = new RestClient(baseUrl);
            var response = await client.ExecuteAsync(request, ct).ConfigureAwait(false);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                bool refreshed = TryRefreshToken();
                if (refreshed)
                {
                    AddAuthHeader(request);
                    response = await client.ExecuteAsync(request, ct).ConfigureAwait(false);
                }
            }

            return response;
        }

        /// <summary>
        /// Thread-safe token refresh. Only one thread refreshes at a time;
        /// other threads wait and then use the updated token.
        /// </summary>
        private static bool TryRefreshToken()
        {
            lock (_refreshLock)
            {
                return OidcAuthService.RefreshTokens();
            }
        }

        private static void AddAuthHeader(RestRequest request)
        {
            var token = Properties.Settings.Default.token;
            if (!string.IsNullOrEmpty(token))
            {
                request.AddOrUpdateHeader("Authorization", "Bearer " + token);
            }
        }
    }
}
