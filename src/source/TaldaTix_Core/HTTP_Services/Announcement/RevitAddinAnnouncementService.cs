/*
 * Fetches the latest announcement with one authenticated GET and always returns a response object
 * that carries the HTTP status.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Announcement;

using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTP_Services.Announcement
{
    public class RevitAddinAnnouncementService
    {
        public static HttpResponseModel<RevitAddinAnnouncementModel> getTheLastAnnouncement()
        {
            // Starts as an empty model, so any status other than OK returns an object with no data
            // and every other field at its default.
            HttpResponseModel<RevitAddinAnnouncementModel> response = new HttpResponseModel<RevitAddinAnnouncementModel>();

            RestRequest request = new RestRequest("api/revitaddinannouncement/last", Method.Get);

            RestResponse result = AuthenticatedHttpClient.Execute(UrlPathVariable.mainUrl, request);
            if (result.StatusCode == HttpStatusCode.OK)
            {
                response = JsonSerializer.Deserialize<HttpResponseModel<RevitAddinAnnouncementModel>>(result.Content);
            }
            // Set after deserializing, so the real HTTP status replaces any status code the body
            // carried.
            response.statusCode = result.StatusCode;
            return response;
        }
    }
}
