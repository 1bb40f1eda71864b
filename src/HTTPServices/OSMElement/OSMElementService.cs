/*
 * Queries the Overpass endpoint for one kind of map feature per method inside a MapBoundingBox and
 * deserializes the JSON reply. Each method builds its own RestClient and request, sends a GET, and
 * parses the body only on an OK status; otherwise it returns the empty result it created first.
 * The methods share no state and can be called in any order. The box is always written as min
 * latitude, min longitude, max latitude, max longitude, with commas replaced by dots so that
 * culture-specific decimal separators do not break the query.
 */
using TaldaTix.HTTPServices.Http;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Models.Map;
using TaldaTix.Models.OSMELement;
using TaldaTix.Models.OSMRelation;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTPServices.OSMElement
{
    public class OSMElementService
    {
        public static OSMElementData GetBuilding(MapBoundingBox bb)
        {
            var data = new OSMElementData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            // The query text is already percent-encoded, and only the four box coordinates are
            // inserted into it raw.
            var request = new RestRequest($"interpreter/?data=%5Bout%3Ajson%5D%5Btimeout%3A25%5D%3B%28way%5B%22building%22%5D%28+{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}%29%3B%3E%3B%29%3Bout+geom%3B%0A%0A", Method.Get);

            // Execute request
            var response = client.Get(request);

            // Any other status, including an error, falls through and returns the empty
            // OSMElementData created above.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMElementData>(response.Content);
            }

            return data;
        }
        public static OSMElementData GetHighway(MapBoundingBox bb)
        {
            var data = new OSMElementData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            // The box is built once and reused in every statement below, so all filters cover the
            // same area; 12,5 from a comma-decimal culture is written as 12.5.
            var bbText = $@"{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}";

            // This is plain, unencoded Overpass QL with its line breaks kept, and the doubled
            // quotes in the verbatim string become single double quotes. The union returns ways
            // whose highway value matches any of the four regex lists, plus relations of three
            // types that carry any highway tag. out geom adds their coordinates, and > followed by
            // out skel qt then adds the member nodes and ways in minimal form.
            var request = new RestRequest(@$"interpreter/?data=
[out:json]
[timeout:25];
(
    way[highway~""corridor|footway|primary|primary_link|pedestrian|residential|secondary""]({bbText});
    way[highway~""service|tertiary|trunk|steps|motorway_link|path|motorway""]({bbText});
    way[highway~""secondary_link|unclassified|escape|trunk_link|bridleway|bus_guideway""]({bbText});
    way[highway~""rail|tram|road|cycleway|living_street|construction""]({bbText});
    relation['type'='multipolygon'][highway~""]({bbText});
    relation['type'='site'][highway~""]({bbText});
    relation['type'=""waterway""][highway~""]({bbText});
);
out geom;
>;
out skel qt;", Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMElementData>(response.Content);
            }

            return data;
        }
        public static OSMElementData GetWater(MapBoundingBox bb)
        {
            var data = new OSMElementData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            var bbText = $@"{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}";

            // Same shape as GetHighway, but with a single way filter and no timeout setting.
            var request = new RestRequest(@$"interpreter/?data=[out:json];
(
    way[natural=water]({bbText});
);
out geom;
>;
out skel qt;", Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMElementData>(response.Content);
            }

            return data;
        }
        /// <summary>
        /// Unlike the other methods, this one parses the reply as OSMRelationData, because the
        /// query selects relations rather than ways. Do not confuse it with GetWaterway below,
        /// which differs only in letter case and returns OSMElementData.
        /// </summary>
        public static OSMRelationData GetWaterWay(MapBoundingBox bb)
        {
            var data = new OSMRelationData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            var bbText = $@"{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}";

            var request = new RestRequest(@$"interpreter/?data=[out:json];
(
    relation[type=multipolygon][waterway=river]({bbText});
);
out geom;
>;
out skel qt;", Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMRelationData>(response.Content);
            }

            return data;
        }
        public static OSMElementData GetLeisure(MapBoundingBox bb)
        {
            var data = new OSMElementData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            // Uses the same encoded query pattern as GetBuilding with a different filter, and
            // splices in the coordinates in the same order.
            var request = new RestRequest($"interpreter/?data=%5Bout%3Ajson%5D%5Btimeout%3A25%5D%3B%28way%5B%22leisure%22%5D%28+{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}%29%3B%3E%3B%29%3Bout+geom%3B%0A%0A", Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMElementData>(response.Content);
            }

            return data;
        }
        public static OSMElementData GetWaterway(MapBoundingBox bb)
        {
            var data = new OSMElementData();

            var client = new RestClient(UrlPathVariable.overpassUrl);

            // Another encoded query in the GetBuilding pattern, but both its filter and its
            // closing output statement differ from GetBuilding's.
            var request = new RestRequest($"interpreter/?data=%5Bout%3Ajson%5D%5Btimeout%3A25%5D%3B%28way%5B%27waterway%27%3D%27dock%27%5D%28+{bb.MinPoint.Latitude.ToString().Replace(",", ".")},{bb.MinPoint.Longitude.ToString().Replace(",", ".")},{bb.MaxPoint.Latitude.ToString().Replace(",", ".")},{bb.MaxPoint.Longitude.ToString().Replace(",", ".")}%29%3B%3E%3B%29%3Bout+body%3B%0A%0A", Method.Get);

            // Execute request
            var response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMElementData>(response.Content);
            }

            return data;
        }
    }
}
