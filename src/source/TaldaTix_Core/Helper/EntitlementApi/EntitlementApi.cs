/*
 * Asks the Autodesk app store's entitlement web service whether a Revit user owns a given app.
 * CheckIfUserLogin and GetUserId read the login state and user id from Revit. Entitlement sends
 * that id together with one of the app id constants and reduces the JSON reply to a single
 * boolean.
 */
using System;
using System.Net;
using System.Text.Json;
using Autodesk.Revit.ApplicationServices;

using TaldaTix.HTTPServices.Http;

namespace TaldaTix.Helper.EntitlementApi
{
    using Application = Autodesk.Revit.ApplicationServices.Application;
    public class EntitlementApi
    {
        private const string _apiBaseUrl = "https://apps.autodesk.com/";
        
        public const string formWorkAppId = "YOUR_FORMWORK_APP_ID"; 
        public const string advancedRebarImageAppId = "YOUR_ADVANCED_REBAR_IMAGE_APP_ID";
        public const string rebarImageAppId = "YOUR_REBAR_IMAGE_APP_ID";
        public static bool CheckIfUserLogin()
        {

            return Application.IsLoggedIn;
        }

        public static string GetUserId(Application application)
        {
            return application.LoginUserId;
        }

        public static bool Entitlement(string appId, string userId)
        {
            var client = new RestClient(_apiBaseUrl);
            var request = new RestRequest();

            request.Resource = "webservices/checkentitlement";
            request.Method = Method.Get;
            request.AddParameter("userId", userId);
            request.AddParameter("appId", appId);

            var response = client.Execute(request);
            // Stays false unless the reply is 200 and its body parses with IsValid true. A null
            // body becomes an empty string, which makes Deserialize throw JsonException, so that
            // case also ends as false.
            var isValidValue = false;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Case-insensitive matching lets a body key such as isValid fill IsValid.
                    var parsedResponse = JsonSerializer.Deserialize<EntitlementResponse>(response.Content ?? string.Empty, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                    if (parsedResponse != null)
                    {
                        isValidValue = parsedResponse.IsValid;
                    }
                }
                catch (JsonException ex)
                {
                    Console.WriteLine("Failed to parse JSON: " + ex.Message);
                    
                }
            }
            return isValidValue;
        }

    }

    /// <summary>
    /// Entitlement reads only IsValid from this type.
    /// </summary>
    [Serializable]
    public class EntitlementResponse
    {
        public string UserId { get; set; }
        public string AppId { get; set; }
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
