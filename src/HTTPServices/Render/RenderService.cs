/*
 * Calls the main API through AuthenticatedHttpClient to list renders page by page and to add a
 * render. Both methods parse the body only on an OK status, but they always copy the HTTP status
 * into the returned model. Callers therefore check statusCode to tell a failure from a successful
 * reply.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Pagination;
using TaldaTix.Models.Render;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTPServices.Render
{
    public class RenderService
    {
        public static async Task<HttpResponseModel<PaginationModel<RenderResponseModel>>> Gets(int pageIndex)
        {
            var responseModel = new HttpResponseModel<PaginationModel<RenderResponseModel>>();

            // pageIndex is passed as given; no range check happens here.
            var request = new RestRequest($"api/renders/list?pageIndex={pageIndex}", Http.Method.Get);

            var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<PaginationModel<RenderResponseModel>>>(response.Content);
            }
            responseModel.statusCode = response.StatusCode;
            return responseModel;
        }
        public static async Task<HttpResponseModel<RenderResponseModel>> Post(RenderPostModel postModel)
        {
            var responseModel = new HttpResponseModel<RenderResponseModel>();

            // The model is first serialized to a JSON string, and that string is then handed to
            // AddJsonBody.
            var body = JsonSerializer.Serialize(postModel);

            var request = new RestRequest("api/renders/model/add", Http.Method.Post);

            request.AddJsonBody(body);

            request.AddHeader("ngrok-skip-browser-warning", "xxxxxxx");

            var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                responseModel = JsonSerializer.Deserialize<HttpResponseModel<RenderResponseModel>>(response.Content);
            }
            // This is set after the branch, so it overwrites any statusCode value that came from
            // the deserialized body.
            responseModel.statusCode = response.StatusCode;
            return responseModel;
        }
    }
}
