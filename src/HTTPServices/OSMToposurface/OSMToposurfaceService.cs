/*
 * Sends a list of MapPoints to the endpoint at UrlPathVariable.openTopoDataUrl in one GET and
 * returns the parsed OSMToposurfaceData, or an empty one on a non-OK status.
 */
using Autodesk.Revit.DB;
using TaldaTix.HTTPServices.Http;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Models.OSMToposurface;
using TaldaTix.Models.Map;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTPServices.OSMToposurface
{
    public class OSMToposurfaceService
    {
        public static OSMToposurfaceData Get(List<MapPoint> points)
        {
            var data = new OSMToposurfaceData();

            var client = new RestClient(UrlPathVariable.openTopoDataUrl);

            var location = "locations=";
            // Each point adds its lat,lon pair followed by the encoded separator %7C, so points
            // (10.5, 20) and (11, 21) give locations=10.5,20%7C11,21%7C, with a trailing
            // separator. An empty list sends only locations=.
            foreach (var item in points)
            {
                location += item.Latitude.ToString().Replace(",", ".") + "," + item.Longitude.ToString().Replace(",", ".") + "%7C";
            }

            // Build request

            var request = new RestRequest("view?" + location, Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMToposurfaceData>(response.Content);
            }

            return data;
        }
    }
}
