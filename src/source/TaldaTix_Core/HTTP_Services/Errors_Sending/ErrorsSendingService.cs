/*
 * Sends an arbitrary model as JSON to the main site's error endpoint, using the settings token as
 * bearer credentials; nothing from the response is returned to the caller.
 */
using System.Text.Json;

using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTP_Services.Errors_Sending
{
    internal class ErrorsSendingService
    {

        public static void SendErrorsToMainSite(object model)
        {
            // Read on every call, so a changed setting applies to the next send.
            string token = Properties.Settings.Default.token;
            RestClient client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("/api/errorrevittrick", Method.Post);   
            request.AddJsonBody(model);
            request.AddHeader("api-key", "YOUR_API_KEY");
            request.AddHeader("Authorization", "Bearer " + token);

            // always execute Request
            RestResponse result = client.Execute(request);

        }
    }
}
