/*
 * Fetches OSMHighwayData for a MapBoundingBox with one GET to the Overpass interpreter. The whole
 * query is a fixed percent-encoded string, and its only variable part is the bounding box, written
 * as min latitude, min longitude, max latitude, max longitude. On a non-OK status, the empty
 * object created first is returned without parsing.
 */
using TaldaTix.HTTPServices.Http;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Models.Map;
using TaldaTix.Models.OSMHighway;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTPServices.OSMHighway
{
    public class OSMHighwayService
    {
        public static OSMHighwayData Get(MapBoundingBox bb)
        {
            var data = new OSMHighwayData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            // The string is both verbatim and interpolated, so its percent signs pass through
            // literally and only the braced expressions are evaluated. Each coordinate's ToString
            // result has its commas replaced by dots, so 8,75 from a comma-decimal culture is sent
            // as 8.75. Without that step, the comma would be read as a coordinate separator and
            // shift the box values.
            var request = new RestRequest(@$"interpreter/?data=%5Bout%3Ajson%5D%5Btimeout%3A25%5D%3B%0A%0A%20%20way%28if%3A%20t%5B%22highway%22%5D%20%3D%3D%20%22corridor%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22footway%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22primary%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22primary_link%22%20%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22pedestrian%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22residential%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22river%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22secondary%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22service%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22tertiary%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22trunk%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22steps%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22motorway_link%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22path%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22motorway%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22secondary_link%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22unclassified%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22escape%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22trunk_link%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22historic%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22bridleway%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22know%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22bus_guideway%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22rail%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22tram%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22marsh%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22siding%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22spur%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22yes%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22track%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22unsurveyed%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22yard%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22raceway%22%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22road%22%20%20%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22cycleway%22%20%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22living_street%22%20%7C%7C%20t%5B%22highway%22%5D%20%3D%3D%20%22construction%22%29%0A%20%20%20%20%28{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}%29%3B%0A%20%20%0A%20%20%28._%3B%3E%3B%29%3B%0A%20%20%20%20%0A%20%20%20%20out%20body%3B", Method.Get);

            // Execute request
            var response = client.Get(request);

            // Only an OK response is deserialized, and its body is parsed straight into
            // OSMHighwayData.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMHighwayData>(response.Content);
            }

            // A failed request returns the default-constructed OSMHighwayData, which is the same
            // type a successful call returns.
            return data;
        }
    }
}
