/*
 * Signs a desktop user in against an OpenID Connect identity server using the authorization-code
 * flow with PKCE, catching the browser redirect on a loopback HttpListener. LoginAsync gets the
 * verifier, challenge and state from PkceHelper, opens the system browser, waits for one callback
 * request, checks state, error and code, then calls ExchangeCode and SaveTokens. SaveTokens writes
 * the access token, refresh token and id_token claims into the application settings, and
 * RefreshTokens and RevokeSession later read the stored refresh token from there. Login failures
 * surface as exceptions, while RefreshTokens reports failure as false and RevokeSession swallows
 * errors entirely.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTPServices.Auth
{
    public static class OidcAuthService
    {
        public static readonly TimeSpan LoginTimeout = TimeSpan.FromMinutes(5);

        private static string _deviceName;
        /// <summary>
        /// Sent by ExchangeCode as the X-Device-Name header; when null or empty the header is left
        /// off.
        /// </summary>
        public static string DeviceName { get => _deviceName; set => _deviceName = value; }

        /// <summary>
        /// Runs the full PKCE browser login flow.
        /// Returns (username, email, avatarUrl) on success.
        /// </summary>
        public static async Task<(string username, string email, string avatarUrl)> LoginAsync(CancellationToken cancellationToken = default)
        {
            // Generate PKCE pair
            var (codeVerifier, codeChallenge) = PkceHelper.GeneratePkce();
            // Random value the identity server must echo back in the callback, compared exactly at
            // the state check below.
            var state = PkceHelper.GenerateState();

            // Find a random available port for the loopback listener
            int port = GetAvailablePort();
            // This exact string goes to the authorize endpoint and later into ExchangeCode, so
            // both requests carry the same redirect_uri.
            string redirectUri = $"http://127.0.0.1:{port}/oauth2/callback";

            // Start HttpListener on the random port
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash, so one is appended to the callback
            // path.
            listener.Prefixes.Add(redirectUri + "/");
            listener.Start();

            // Cancelling stops the listener, which makes the pending GetContextAsync throw; the
            // exception filters below turn that into OperationCanceledException. The registration
            // is disposed when the method exits.
            using var registration = cancellationToken.Register(() => listener.Stop());

            try
            {
                // Open browser to OIDC authorize endpoint
                var authorizeUrl = $"{UrlPathVariable.identityUrl}/oauth2/authorize" +
                    $"?response_type=code" +
                    $"&client_id={Uri.EscapeDataString(UrlPathVariable.identityClientId)}" +
                    $"&redirect_uri={Uri.EscapeDataString(redirectUri)}" +
                    $"&scope=openid%20profile%20offline_access" +
                    $"&state={Uri.EscapeDataString(state)}" +
                    $"&code_challenge={Uri.EscapeDataString(codeChallenge)}" +
                    $"&code_challenge_method=S256";

                // UseShellExecute hands the URL to the operating system's default browser; on .NET
                // Core, Process.Start cannot open a URL without it.
                Process.Start(new ProcessStartInfo { FileName = authorizeUrl, UseShellExecute = true });

                // Wait for the callback
                HttpListenerContext context;
                try
                {
                    // Waits for exactly one request with no timeout of its own, so only an
                    // incoming request or cancellation ends the wait.
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (ObjectDisposedException) when (cancellationToken.IsCancellationRequested)
                {
                    // The filters translate listener errors only when cancellation was requested;
                    // the same exceptions without cancellation propagate unchanged.
                    throw new OperationCanceledException("Login was cancelled by the user.", cancellationToken);
                }
                catch (HttpListenerException) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException("Login was cancelled by the user.", cancellationToken);
                }

                // Send a response to the browser
                string responseHtml = "<html><body><h2>Authentication successful!</h2><p>You can close this window.</p></body></html>";
                // The browser receives this success page before state, error and code are checked,
                // so it shows this text even when the login then fails.
                byte[] buffer = Encoding.UTF8.GetBytes(responseHtml);
                context.Response.ContentType = "text/html";
                context.Response.ContentLength64 = buffer.Length;
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                // Closing the output stream completes the response to the browser.
                context.Response.OutputStream.Close();

                // Validate state
                var returnedState = context.Request.QueryString.Get("state");
                // State is compared before the error parameter, so an error redirect with a
                // missing or different state surfaces as a mismatch rather than as the server's
                // error text.
                if (returnedState != state)
                    throw new InvalidOperationException("State mismatch — possible CSRF attack.");

                // Check for error
                var error = context.Request.QueryString.Get("error");
                if (!string.IsNullOrEmpty(error))
                {
                    // error_description is preferred; when absent, the bare error code is shown.
                    var errorDesc = context.Request.QueryString.Get("error_description") ?? error;
                    throw new InvalidOperationException($"Authentication failed: {errorDesc}");
                }

                // Get the authorization code
                var code = context.Request.QueryString.Get("code");
                // A callback with neither error nor code still fails here.
                if (string.IsNullOrEmpty(code))
                    throw new InvalidOperationException("No authorization code received.");

                // Exchange code for tokens
                var tokens = ExchangeCode(code, redirectUri, codeVerifier);

                // Store tokens and user info in settings
                SaveTokens(tokens);

                // Parse user info from id_token
                var (username, email, avatarUrl) = ParseIdToken(tokens.id_token);
                // The claims are parsed again after SaveTokens stored them; with no id_token all
                // three values are empty strings.
                return (username, email, avatarUrl);
            }
            finally
            {
                // Stop the listener
                try { listener.Stop(); } catch { }
            }
        }

        /// <summary>
        /// Exchanges an authorization code for OIDC tokens.
        /// </summary>
        public static OidcTokenResponse ExchangeCode(string code, string redirectUri, string codeVerifier)
        {
            // AddParameter values on a POST request are sent as a form-encoded body to the token
            // endpoint.
            var client = new RestClient(UrlPathVariable.identityUrl);
            var request = new RestRequest("/oauth2/token", Method.Post);
            request.AddParameter("grant_type", "authorization_code");
            request.AddParameter("code", code);
            request.AddParameter("redirect_uri", redirectUri);
            request.AddParameter("client_id", UrlPathVariable.identityClientId);
            // The verifier lets the server recompute the S256 challenge that was sent to the
            // authorize endpoint.
            request.AddParameter("code_verifier", codeVerifier);
            if (!string.IsNullOrEmpty(DeviceName))
                request.AddHeader("X-Device-Name", DeviceName);

            var response = client.Execute(request);

            // ErrorException is set when the request itself failed, for example on connection or
            // name-resolution errors; the innermost exception's message is shown.
            if (response.ErrorException != null)
                throw new InvalidOperationException(
                    $"Could not reach the identity server at {UrlPathVariable.identityUrl}: {GetDeepestExceptionMessage(response.ErrorException)}",
                    response.ErrorException);

            // Any status other than 200 counts as failure, including other 2xx codes.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                OidcErrorResponse errorDetail = null;
                try
                {
                    // Parsing the error body is best-effort: empty or non-JSON bodies fall back to
                    // the status line.
                    if (!string.IsNullOrWhiteSpace(response.Content))
                        errorDetail = JsonSerializer.Deserialize<OidcErrorResponse>(response.Content);
                }
                catch (JsonException) { }

                // For example, a 400 with body {"error":"invalid_grant"} and no description yields
                // "Token exchange failed: invalid_grant"; a 502 with an HTML body yields the
                // status description followed by "(HTTP 502)".
                var detail = errorDetail?.error_description
                             ?? errorDetail?.error
                             ?? $"{response.StatusDescription} (HTTP {(int)response.StatusCode})";
                throw new InvalidOperationException($"Token exchange failed: {detail}");
            }

            var tokenResponse = string.IsNullOrWhiteSpace(response.Content)
                ? null
                : JsonSerializer.Deserialize<OidcTokenResponse>(response.Content);
            // A 200 without an access_token is rejected, so SaveTokens never stores an empty
            // token.
            if (tokenResponse == null || string.IsNullOrEmpty(tokenResponse.access_token))
                throw new InvalidOperationException("Token response did not contain an access token.");

            return tokenResponse;
        }

        /// <summary>
        /// Follows InnerException to the last link and returns that message; ex must not be null.
        /// </summary>
        private static string GetDeepestExceptionMessage(Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;
            return ex.Message;
        }

        /// <summary>
        /// Refreshes the access token using the stored refresh token.
        /// </summary>
        public static bool RefreshTokens()
        {
            // Any exception, including malformed JSON, becomes false, so the retrying HTTP client
            // sees a failed refresh instead of a throw.
            try
            {
                var refreshToken = Properties.Settings.Default.refreshtoken;
                // No stored refresh token means no request is sent.
                if (string.IsNullOrEmpty(refreshToken))
                    return false;

                var client = new RestClient(UrlPathVariable.identityUrl);
                var request = new RestRequest("/oauth2/token", Method.Post);
                request.AddParameter("grant_type", "refresh_token");
                request.AddParameter("refresh_token", refreshToken);
                request.AddParameter("client_id", UrlPathVariable.identityClientId);

                var response = client.Execute(request);

                // Error details are not read; a rejected refresh token yields false and leaves the
                // stored tokens as they were.
                if (response.StatusCode != HttpStatusCode.OK)
                    return false;

                var tokens = JsonSerializer.Deserialize<OidcTokenResponse>(response.Content);
                if (tokens == null || string.IsNullOrEmpty(tokens.access_token))
                    return false;

                // SaveTokens keeps the previous refresh token when the response carries no new
                // one.
                SaveTokens(tokens);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Persists tokens and user info from an OIDC token response to settings.
        /// </summary>
        private static void SaveTokens(OidcTokenResponse tokens)
        {
            // The access token is always overwritten; the refresh token only when a new one is
            // present, so a server that does not rotate refresh tokens keeps the old one usable.
            Properties.Settings.Default.token = tokens.access_token;
            if (!string.IsNullOrEmpty(tokens.refresh_token))
                Properties.Settings.Default.refreshtoken = tokens.refresh_token;

            // Extract user info from id_token claims
            if (!string.IsNullOrEmpty(tokens.id_token))
            {
                // User info is replaced only when an id_token is present; otherwise the previous
                // username, email and avatar remain.
                var (username, email, avatarUrl) = ParseIdToken(tokens.id_token);
                Properties.Settings.Default.username = username;
                Properties.Settings.Default.email = email;
                Properties.Settings.Default.avatarUrl = avatarUrl;
            }

            // Save persists the settings; without it the new values would last only for this
            // process.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Decodes the id_token JWT payload and extracts preferred_username, email, and picture claims.
        /// </summary>
        private static (string username, string email, string avatarUrl) ParseIdToken(string idToken)
        {
            // Only the payload is decoded; the signature, issuer and expiry are not checked here.
            if (string.IsNullOrEmpty(idToken))
                return (string.Empty, string.Empty, string.Empty);

            // A JWT is header.payload.signature; fewer than two parts yields three empty strings.
            var parts = idToken.Split('.');
            if (parts.Length < 2)
                return (string.Empty, string.Empty, string.Empty);

            var payload = parts[1];

            // Pad Base64Url to multiple of 4
            payload = payload.Replace('-', '+').Replace('_', '/');
            // Base64Url drops padding, so a length remainder of 2 needs "==", 3 needs "=" and 0
            // needs none. A 22-character payload gets "==" to reach 24. A remainder of 1 is not
            // valid Base64 and FromBase64String throws.
            switch (payload.Length % 4)
            {
                case 2: payload += "=="; break;
                case 3: payload += "="; break;
            }

            // Invalid Base64 or JSON throws from here, and the exception propagates through
            // SaveTokens and LoginAsync.
            var jsonBytes = Convert.FromBase64String(payload);
            var json = Encoding.UTF8.GetString(jsonBytes);
            using var doc = JsonDocument.Parse(json);

            var username = string.Empty;
            var email = string.Empty;
            var avatarUrl = string.Empty;

            // GetString throws if the claim is not a string; a JSON null becomes an empty string.
            if (doc.RootElement.TryGetProperty("preferred_username", out var usernameProp))
                username = usernameProp.GetString() ?? string.Empty;

            if (doc.RootElement.TryGetProperty("email", out var emailProp))
                email = emailProp.GetString() ?? string.Empty;

            if (doc.RootElement.TryGetProperty("picture", out var pictureProp))
                avatarUrl = pictureProp.GetString() ?? string.Empty;

            return (username, email, avatarUrl);
        }

        /// <summary>
        /// Revokes the current refresh token session on the server.
        /// </summary>
        public static void RevokeSession()
        {
            // Posts the refresh token as a form field named refreshtoken to /auth/logout; the
            // response is ignored and the stored settings are not cleared here.
            try
            {
                var refreshToken = Properties.Settings.Default.refreshtoken;
                if (string.IsNullOrEmpty(refreshToken)) return;

                var client = new RestClient(UrlPathVariable.identityUrl);
                var request = new RestRequest("/auth/logout", Method.Post);
                request.AddParameter("refreshtoken", refreshToken);
                client.Execute(request);
            }
            catch
            {
                // Best-effort — don't throw on logout
            }
        }

        private static int GetAvailablePort()
        {
            // Port 0 makes the operating system pick a free loopback port, read back from
            // LocalEndpoint; the socket is released before HttpListener binds the same port.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
