/*
 * Reverse-geocodes one coordinate pair through the Nominatim endpoint and returns the parsed JSON
 * as OSMBuildingData, or an empty object when the reply is not OK.
 */
using TaldaTix.HTTPServices.Http;
using TaldaTix.HTTP_Services.Static_File;
using System.Net;
using TaldaTix.Models.OSMBuilding;
using System.Text.Json;

namespace TaldaTix.HTTPServices.OSMBuilding
{
    public class OSMBuildingService
    {
        public static OSMBuildingData Get(double x, double y)
        {
            var data = new OSMBuildingData();

            var client = new RestClient(UrlPathVariable.nominatimUrl);

            // x is sent as lat and y as lon; Replace turns a comma decimal separator into a dot,
            // so 47,25 is sent as 47.25.
            var request = new RestRequest($"reverse?lat={x.ToString().Replace(",", ".")}&lon={y.ToString().Replace(",", ".")}&format=json", Method.Get);

            // Execute request
            var response = client.Execute(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                data = JsonSerializer.Deserialize<OSMBuildingData>(response.Content);
            }

            return data;
        }
    }
}
