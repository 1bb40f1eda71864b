/*
 * Uploads object metadata to the backend's Cdn endpoint using the stored bearer token. It follows
 * the shared pattern: empty model, deserialized body only on HTTP 200, then the actual status code
 * stamped on.
 */
using TaldaTix.Controls;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.S3Object;
using TaldaTix.Models.Token;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTPServices.S3Object
{
    public class S3ObjectService
    {
        public static HttpResponseModel<S3ObjectResponseModel> Post(S3ObjectPostModel postModel)
        {
            HttpResponseModel<S3ObjectResponseModel> responseModel = new HttpResponseModel<S3ObjectResponseModel>();
            // Serialized with System.Text.Json defaults, so property names go out exactly as
            // declared on the model.
            var body = JsonSerializer.Serialize(postModel);

            var token = Properties.Settings.Default.token;

            RestClient Client = new RestClient(UrlPathVariable.mainUrl);


            RestRequest request = new RestRequest("Cdn", Method.Post);
            request.AddJsonBody(body);
            request.AddHeader("accept", "*/*");
            request.AddHeader("Authorization", "Bearer " + token);
            RestResponse result = Client.Execute(request);

            // Any non-200 status returns an empty model carrying only statusCode.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<S3ObjectResponseModel>>(result.Content);
            }
            responseModel.statusCode = result.StatusCode;
            return responseModel;
        }
    }
}
