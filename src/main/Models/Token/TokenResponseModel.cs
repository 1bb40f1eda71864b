/*
 * Holds an access token and a refresh token as strings, under snake_case property names.
 */
namespace TaldaTix.Models.Token
{
    public class TokenResponseModel
    {
        private string _access_token;
        private string _refresh_token;

        public string access_token { get => _access_token; set { _access_token = value; } }
        public string refresh_token { get => _refresh_token; set { _refresh_token = value; } }
    }
}
