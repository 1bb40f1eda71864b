/*
 * Uploads the image at the given path under the form field name "file", using the stored token,
 * and awaits the call asynchronously. Unlike the project calls, a non-200 reply does not return
 * null. It leaves an empty envelope with success false, and the HTTP status is copied onto
 * whichever envelope is returned.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Image;
using TaldaTix.Models.Token;
using TaldaTix.Properties;
using System.Text.Json;
using System.Threading.Tasks;

namespace TaldaTix.HTTP_Services.Image
{
    public class ImageService
    {
        public static async Task<HttpResponseModel<ImageResponseModel>> Upload(string imageFilePath)
        {
            HttpResponseModel<ImageResponseModel> result = new HttpResponseModel<ImageResponseModel>();

            string token = Settings.Default.token;

            var client = new RestClient(UrlPathVariable.mainUrl);

            var request = new RestRequest(PathVariable.UploadImage(), Method.Post);
            request.AddHeader(PathVariable.HeaderNameAuthorization(), PathVariable.HeaderNameAuthorizationValue() + token);
            // This call uses the file variant of the application header value rather than the
            // plain one the other requests send.
            request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValueWithFile());
            request.AddFile("file", imageFilePath);

            RestResponse response = await client.ExecuteAsync(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                result = JsonSerializer.Deserialize<HttpResponseModel<ImageResponseModel>>(response.Content);
            }
            result.statusCode = response.StatusCode;
            return result;
        }
    }
}
