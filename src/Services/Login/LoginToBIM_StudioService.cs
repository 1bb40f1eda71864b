/*
 * Static helpers that call the backend REST API at UrlPathVariable.mainUrl for sign-in, token
 * refresh, profile lookup, user-name checks and computer ID registration, each building its own
 * client and request per call. The methods that return HttpResponseModel share one pattern: start
 * with an empty model, replace it with the deserialized body only on HTTP 200, then stamp the real
 * status code so callers can branch on it. Authenticated calls read the bearer token from the
 * persisted application settings, while the computer ID methods take the token as a parameter.
 * logout is the only method that changes shared state: it clears the stored identity, saves it,
 * disables the add-in tabs and disconnects SignalR.
 */
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Token;
using TaldaTix.Models.UserProfile;
using System.Net;
using System.Text.Json;
using Application = TaldaTix.Application;
namespace TaldaTix.Services.Login
{
    public class LoginToTaldaTixService
    {
        /// <summary>
        /// Sends the credentials as a JSON object body with no Authorization header, since no token
        /// exists yet; on any non-200 status the caller gets a default model whose only meaningful
        /// field is statusCode.
        /// </summary>
        public static HttpResponseModel<TokenResponseModel> login(string username, string password)
        {
            HttpResponseModel<TokenResponseModel> responseModel = new HttpResponseModel<TokenResponseModel>();
            RestClient Client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("Auth/login", Method.Post);
            request.RequestFormat = DataFormat.Json;
            request.AddJsonBody(new { username = username, password = password });
            RestResponse result = Client.Execute(request);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                // Only a 200 body is parsed; 4xx or 5xx bodies are never read, so server error
                // details are not passed on.
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<TokenResponseModel>>(result.Content);
            }
            // Set after deserialization so it always reflects the HTTP status, overwriting any
            // statusCode value carried in the JSON body.
            responseModel.statusCode = result.StatusCode;
            return responseModel;
        }
        public static HttpResponseModel<UserProfileModel> getUserProfile()
        {
            HttpResponseModel<UserProfileModel> responseModel = new HttpResponseModel<UserProfileModel>();
            // Read fresh on each call, so a token saved by an earlier login or refresh is picked
            // up without restarting.
            var token = Properties.Settings.Default.token;


            RestClient Client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("Auth", Method.Get);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            RestResponse result = Client.Execute(request);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<UserProfileModel>>(result.Content);
            }
            responseModel.statusCode = result.StatusCode;
            return responseModel;
        }

        /// <summary>
        /// The user name is appended to the route as a path segment; with an object payload type,
        /// System.Text.Json leaves the data as a JsonElement for the caller to inspect.
        /// </summary>
        public static HttpResponseModel<object> checkIfUserName(string userName)
        {
            HttpResponseModel<object> responseModel = new HttpResponseModel<object>();
            var token = Properties.Settings.Default.token;


            RestClient Client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("Auth/isuserexist/" + userName, Method.Post);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            RestResponse result = Client.Execute(request);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<object>>(result.Content);
            }
            responseModel.statusCode = result.StatusCode;
            return responseModel;
        }

        /// <summary>
        /// Uses the stored refresh token, not the access token, as the bearer credential; the new
        /// tokens are only returned, and saving them to settings is left to the caller.
        /// </summary>
        public static HttpResponseModel<TokenResponseModel> getNewTokenFromRefreshToken()
        {
            HttpResponseModel<TokenResponseModel> responseModel = new HttpResponseModel<TokenResponseModel>();
            var token = Properties.Settings.Default.refreshtoken;


            RestClient Client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("Auth/refreshtoken", Method.Get);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            RestResponse result = Client.Execute(request);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<TokenResponseModel>>(result.Content);
            }
            responseModel.statusCode = result.StatusCode;
            return responseModel;
        }

        /// <summary>
        /// Every stored identity setting is nulled, so the login window's constructor, which checks
        /// only the token, opens in the signed-out state next time.
        /// </summary>
        public static void logout()
        {
            OidcAuthService.RevokeSession();

            Properties.Settings.Default.username = null;
            Properties.Settings.Default.userId = null;
            Properties.Settings.Default.password = null;
            Properties.Settings.Default.token = null;
            Properties.Settings.Default.refreshtoken = null;
            Properties.Settings.Default.email = null;
            Properties.Settings.Default.avatarUrl = null;
            // Without Save the cleared values would live only in memory and the old token would be
            // reloaded on the next start.
            Properties.Settings.Default.Save();
            
            Application.disableAllTab();
            TaldaTix.Services.SignalR.SignalRService.DisconnectAsync();
        }
        /// <summary>
        /// Returns true only when the status is 200 and the body is exactly the text "true"; a body
        /// such as "True", a quoted "\"true\"" or any non-200 status yields false.
        /// </summary>
        public static bool assignComputerId(string token, string computerId)
        {
            bool assingComputerId = false;

            RestClient Client = new RestClient(UrlPathVariable.mainUrl);


            RestRequest request = new RestRequest("BcfCollabClients/AssingComputerId/" + computerId, Method.Post);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            RestResponse result = Client.Execute(request);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                if (result.Content == "true")
                {
                    assingComputerId = true;
                }
                else
                {
                    assingComputerId = false;
                }
            }
            return assingComputerId;
        }

        public static void removeComputerId(string token)
        {
            RestClient Client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("BcfCollabClients/RemoveComputerId", Method.Post);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            // The response is discarded, so callers get no signal of whether the removal
            // succeeded.
            RestResponse result = Client.Execute(request);      
        }

    }
}
