/*
 * Sends project create, fetch and update calls to the API using the stored token, then unwraps the
 * reply envelope. Post and Put serialize their model to JSON first. All three build a fresh client
 * and request, attach the same two headers, and run the call synchronously. Each returns the
 * deserialized envelope only on HTTP 200 and otherwise returns null, so callers must null-check
 * before reading it.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Project;
using TaldaTix.Properties;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTP_Services.ProjectManagement
{
    public class ProjectManagementService
    {
        public static HttpResponseModel<ProjectResponseModel> Post(ProjectPostModel postModel)
        {
            string json1 = JsonSerializer.Serialize(postModel);
            // The token is read from settings on every call, so a value saved after login is
            // picked up without recreating this service.
            string token = Settings.Default.token;

            var client = new RestClient(UrlPathVariable.mainUrl);

            var request = new RestRequest(PathVariable.ProjectApiUrl(), Method.Post);
            request.AddJsonBody(json1);
            request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
            // The authorization value is the fixed prefix from PathVariable joined directly to the
            // token, with no separator added here.
            request.AddHeader(PathVariable.HeaderNameAuthorization(), PathVariable.HeaderNameAuthorizationValue() + token);

            RestResponse response = client.Execute(request);
            // Any status other than 200, including other 2xx codes, yields null, and the reply
            // body and status are discarded.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonSerializer.Deserialize<HttpResponseModel<ProjectResponseModel>>(response.Content);
            }
            else
            {
                return null;
            }
        }
        public static HttpResponseModel<ProjectResponseModel> Get(string modelId)
        {
            string token = Settings.Default.token;

            var client = new RestClient(UrlPathVariable.mainUrl);

            // modelId is appended straight onto the project path, so any separator must already
            // end the base path string.
            var request = new RestRequest(PathVariable.ProjectApiUrl() + modelId, Method.Get);
            request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
            request.AddHeader(PathVariable.HeaderNameAuthorization(), PathVariable.HeaderNameAuthorizationValue() + token);

            RestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonSerializer.Deserialize<HttpResponseModel<ProjectResponseModel>>(response.Content);
            }
            else
            {
                return null;
            }
        }
        public static HttpResponseModel<ProjectResponseModel> Put(ProjectPutModel putModel)
        {
            string json1 = JsonSerializer.Serialize(putModel);
            string token = Settings.Default.token;

            var client = new RestClient(UrlPathVariable.mainUrl);

            // Put targets the same base path as Post, so the project to update is identified only
            // by what the serialized model contains.
            var request = new RestRequest(PathVariable.ProjectApiUrl(), Method.Put);
            request.AddJsonBody(json1);
            request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
            request.AddHeader(PathVariable.HeaderNameAuthorization(), PathVariable.HeaderNameAuthorizationValue() + token);

            RestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonSerializer.Deserialize<HttpResponseModel<ProjectResponseModel>>(response.Content);
            }
            else
            {
                return null;
            }
        }
    }
}
