using System.Collections.Generic;
using System.Text.Json.Serialization;
using TaldaTix.Models.OSMELement;

namespace TaldaTix.Models.OSMRelation
{
    /// <summary>
    /// Overpass answer: the relations found in the area, each with its member ways.
    /// </summary>
    public class OSMRelationData
    {
        [JsonPropertyName("elements")]
        public List<OSMRelation> Elements { get; set; } = new List<OSMRelation>();
    }

    public class OSMRelation
    {
        [JsonPropertyName("id")]
        public long Id { get; set; }

        [JsonPropertyName("members")]
        public List<OSMElement> Members { get; set; } = new List<OSMElement>();
    }
}
