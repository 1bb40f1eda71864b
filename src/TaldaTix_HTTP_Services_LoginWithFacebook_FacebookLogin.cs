/*
 * Builds the address of the Facebook OAuth login dialog from fixed settings: the app id, the
 * server redirect, the requested scope and the response type "code".
 */
using System;

namespace TaldaTix.HTTP_Services.LoginWithFacebook
{
    public class FacebookLogin
    {
        private const string _dialog = "https://www.facebook.com/v12.0/dialog/oauth";
        private const string _appId = "YOUR_FACEBOOK_APP_ID";
        private const string _scope = "email public_profile";
        private const string _responseType = "code";
        private const string _server = "https://server.example/api/facebook-login/oauth";

        /// <summary>
        /// The Facebook login dialog; Facebook sends the code on to the server's redirect
        /// </summary>
        public static string LoginWithFacebook()
        {
            // Each value goes through Uri.EscapeDataString, so the space in the scope becomes %20
            // and the redirect's slashes and colon are percent-encoded. The response type is added
            // unescaped because "code" has no reserved characters.
            return _dialog
                + "?client_id=" + Uri.EscapeDataString(_appId)
                + "&redirect_uri=" + Uri.EscapeDataString(_server)
                + "&scope=" + Uri.EscapeDataString(_scope)
                + "&response_type=" + _responseType;
        }
    }
}
