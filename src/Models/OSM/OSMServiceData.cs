using System.Collections.Generic;
using System.Text.Json.Serialization;
using TaldaTix.Models.OSMELement;

namespace TaldaTix.Models.OSMBuilding
{
    /// <summary>
    /// Nominatim reverse answer: the place at a point.
    /// </summary>
    public class OSMBuildingData
    {
        [JsonPropertyName("display_name")]
        public string DisplayName { get; set; }
    }
}

namespace TaldaTix.Models.OSMHighway
{
    /// <summary>
    /// Overpass answer: the highways found in the area.
    /// </summary>
    public class OSMHighwayData
    {
        [JsonPropertyName("elements")]
        public List<OSMElement> Elements { get; set; } = new List<OSMElement>();
    }
}

namespace TaldaTix.Models.OSMToposurface
{
    /// <summary>
    /// OpenTopoData answer: the elevation at each point asked for.
    /// </summary>
    public class OSMToposurfaceData
    {
        [JsonPropertyName("results")]
        public List<OSMToposurfaceResult> Results { get; set; } = new List<OSMToposurfaceResult>();
    }

    public class OSMToposurfaceResult
    {
        [JsonPropertyName("elevation")]
        public double? Elevation { get; set; }
    }
}
