/*
 * Holds the JSON bodies from the identity server's token endpoint, which System.Text.Json matches
 * to these snake_case property names.
 */
namespace TaldaTix.HTTPServices.Auth
{
    public class OidcErrorResponse
    {
        /// <summary>
        /// Read only from non-200 token responses; either value may be null.
        /// </summary>
        public string error { get; set; }
        public string error_description { get; set; }
    }

    public class OidcTokenResponse
    {
        public string access_token { get; set; }
        public string id_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
