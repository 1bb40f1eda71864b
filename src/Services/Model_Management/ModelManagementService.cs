/*
 * Static wrappers over the main server's model management endpoints. Each method builds a
 * RestRequest from the URL-escaped model id, plus a user name, a user id or a fixed path word
 * where needed, and passes it to Send. Send runs it through the authenticated client against the
 * main URL, deserializes the body only on 200 and always stamps the HTTP status on the result.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Tools.ModelManagement;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;

namespace TaldaTix.Services.Model_Management
{
    /// <summary>
    /// Model management on the main server: the model registered by its id, its users and their roles
    /// </summary>
    public class ModelManagementService
    {
        public static HttpResponseModel<object> createModelManagementById(string modelId)
        {
            // Uses the same URL as the existence check below; only the HTTP verb, POST here and
            // GET there, decides whether the record is created or read.
            return Send<object>(new RestRequest(PathVariable.ModelManagementApiUrl() + Uri.EscapeDataString(modelId), Method.Post));
        }

        public static HttpResponseModel<object> checkIfModelManagementCreated(string modelId)
        {
            return Send<object>(new RestRequest(PathVariable.ModelManagementApiUrl() + Uri.EscapeDataString(modelId), Method.Get));
        }

        public static HttpResponseModel<object> checkIfModelManagementUserCreated(string modelId)
        {
            return Send<object>(new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(modelId)) + "exist", Method.Get));
        }

        public static HttpResponseModel<object> addUserToProject(string modelId, string userName)
        {
            // Escaping keeps a name in one path segment; for example, "a b/c" becomes "a%20b%2Fc"
            // instead of adding a path level.
            return Send<object>(new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(modelId)) + Uri.EscapeDataString(userName), Method.Post));
        }

        public static HttpResponseModel<object> removeUserFromProject(string modelId, string userId)
        {
            return Send<object>(new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(modelId)) + Uri.EscapeDataString(userId), Method.Delete));
        }

        public static HttpResponseModel<ModelManagementUserResponseModel> getCurrentUser(string modelId)
        {
            return Send<ModelManagementUserResponseModel>(new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(modelId)) + "current", Method.Get));
        }

        public static HttpResponseModel<List<ModelManagementUserResponseModel>> getAllUserInProject(string modelId)
        {
            return Send<List<ModelManagementUserResponseModel>>(new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(modelId)), Method.Get));
        }

        public static HttpResponseModel<object> updateUserRole(ModelManagementUserUpdateRoleModel model)
        {
            // The model id in the path comes from the model itself, and the whole model, id
            // included, is sent as the JSON body.
            var request = new RestRequest(PathVariable.ModelManagementUsers(Uri.EscapeDataString(model.modelId)) + "role", Method.Put);
            request.AddJsonBody(JsonSerializer.Serialize(model));
            return Send<object>(request);
        }

        private static HttpResponseModel<T> Send<T>(RestRequest request)
        {
            var response = new HttpResponseModel<T>();

            RestResponse apiResponse = AuthenticatedHttpClient.Execute(UrlPathVariable.mainUrl, request);

            // Any other status skips parsing and returns an empty model that carries only
            // statusCode; a 200 body that is not valid JSON throws JsonException to the caller.
            if (apiResponse.StatusCode == HttpStatusCode.OK)
                response = JsonSerializer.Deserialize<HttpResponseModel<T>>(apiResponse.Content);
            // Set after parsing, so it holds the transport status and replaces any value the body
            // gave it.
            response.statusCode = apiResponse.StatusCode;
            return response;
        }
    }
}
