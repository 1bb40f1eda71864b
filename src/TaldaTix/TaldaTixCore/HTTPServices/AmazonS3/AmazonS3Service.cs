/*
 * Asks the backend for a presigned upload URL for an object key and an optional folder, sending
 * the token stored in the settings. The reply is wrapped in a response model that also carries the
 * HTTP status.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.AmazonS3;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text.Json;
using TaldaTix.HTTP_Services.Static_File;
using Autodesk.Revit.DB.ExtensibleStorage;
using static System.Formats.Asn1.AsnWriter;

namespace TaldaTix.HTTPServices.AmazonS3
{
    public class AmazonS3Service
    {
        public static HttpResponseModel<AmazonS3ResponseModel> PutPresignedUrl(string objectKey,string? folder = null)
        {
            HttpResponseModel<AmazonS3ResponseModel> response = new HttpResponseModel<AmazonS3ResponseModel>();
            string? token = Properties.Settings.Default.token;
            var client = new RestClient(TaldaTix.HTTP_Services.Static_File.UrlPathVariable.localUrl);
            // A null folder concatenates as an empty string, which leaves the folder parameter
            // empty.
            var request = new RestRequest("s3presigned/presignedurl/upload?key=" + objectKey + "&folder=" + folder, Method.Get);
            request.AddHeader("Authorization", "Authorization " + token);
            RestResponse responses = client.Execute(request);
            // Only a 200 reply has its body deserialized, and any other status returns an empty
            // model. In both cases the HTTP status is copied onto the result so callers can branch
            // on it.
            if (responses.StatusCode == System.Net.HttpStatusCode.OK)
            {
                response = System.Text.Json.JsonSerializer.Deserialize<HttpResponseModel<AmazonS3ResponseModel>>(responses.Content);
            }
            response.statusCode = responses.StatusCode;
            return response;
        }
        public static HttpResponseModel<IList<KeyValuePair<string, string>>> Upload(string presignedUrl, string filePath)
        {
            HttpResponseModel<IList<KeyValuePair<string, string>>> responseModel = new HttpResponseModel<IList<KeyValuePair<string, string>>>();

            return responseModel;
        }
    }
}
