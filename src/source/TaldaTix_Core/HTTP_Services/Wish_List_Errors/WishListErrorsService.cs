/*
 * Sends a WishListErrorsCreateModel, which is a WishListErrorsType plus text content, to the main
 * site's feedback endpoint. It uses the settings token as bearer credentials and returns the reply
 * wrapped in an HttpResponseModel carrying the HTTP status.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Tools.WishListErrors;

using System.Text.Json;
using System.Net;

using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTP_Services.Wish_List_Errors
{
    /// <summary>
    /// System.Text.Json keeps these property names as declared, so the body has lowercase type and
    /// content keys. By default the enum is written as its number.
    /// </summary>
    public class WishListErrorsCreateModel
    {
        public WishListErrorsType type { get; set; }
        public string content { get; set; }
    }
    public class WishListErrorsService
    {
        public static HttpResponseModel<object> Create(WishListErrorsCreateModel model)
        {
            HttpResponseModel<object> response = new HttpResponseModel<object>();
            string modelString = JsonSerializer.Serialize(model);
            string token = Properties.Settings.Default.token;
            RestClient client = new RestClient(UrlPathVariable.mainUrl);

            RestRequest request = new RestRequest("/api/revittricksfeedback", Method.Post);

            request.AddJsonBody(modelString);
            request.AddHeader("api-key", "YOUR_API_KEY");
            request.AddHeader("Authorization", "Bearer " + token);

            // always execute Request
            RestResponse result = client.Execute(request);
            // Non-200 replies skip parsing and return an empty model whose only set field is
            // statusCode.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                response = JsonSerializer.Deserialize<HttpResponseModel<object>>(result.Content);

            }
            response.statusCode = result.StatusCode;
            return response;
        }

    }
}
