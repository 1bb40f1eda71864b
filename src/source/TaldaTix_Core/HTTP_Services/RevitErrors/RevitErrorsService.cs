/*
 * Posts a batch of Revit error records to the main site and wraps the reply in an
 * HttpResponseModel. The request goes through AuthenticatedHttpClient.Execute with the shared main
 * URL instead of a client built here.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.RevitError;

using System.Collections.Generic;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTP_Services.RevitErrors
{
    public class RevitErrorsService
    {
        public static HttpResponseModel<object> Posts(List<RevitErrorPostModel> models)
        {
            HttpResponseModel<object> response = new HttpResponseModel<object>();
            string modelString = JsonSerializer.Serialize(models);

            RestRequest request = new RestRequest("api/revittrickerror", Method.Post);

            request.AddJsonBody(modelString);
            request.AddHeader("api-key", "YOUR_API_KEY");

            RestResponse result = AuthenticatedHttpClient.Execute(UrlPathVariable.mainUrl, request);
            // Only a 200 reply has its body parsed. Any other status keeps the empty model, so the
            // caller sees just statusCode.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                response = JsonSerializer.Deserialize<HttpResponseModel<object>>(result.Content);

            }
            response.statusCode = result.StatusCode;
            return response;
        }
    }
}
