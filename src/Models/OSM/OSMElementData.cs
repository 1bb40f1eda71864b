/*
 * Target types for deserializing an Overpass JSON answer: a list of elements, each with its type,
 * id, lat/lon geometry points, and lanes and height tags. The lists and Tags start non-null, so an
 * answer without those keys leaves them empty rather than null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TaldaTix.Models.OSMELement
{
    /// <summary>
    /// Overpass answer: the ways found in the area.
    /// </summary>
    public class OSMElementData
    {
        [JsonPropertyName("elements")]
        public List<OSMElement> Elements { get; set; } = new List<OSMElement>();
    }

    public class OSMElement
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("id")]
        public long Id { get; set; }

        [JsonPropertyName("geometry")]
        public List<OSMGeometry> Geometry { get; set; } = new List<OSMGeometry>();

        [JsonPropertyName("tags")]
        public OSMTags Tags { get; set; } = new OSMTags();
    }

    public class OSMGeometry
    {
        [JsonPropertyName("lat")]
        public double Lat { get; set; }

        [JsonPropertyName("lon")]
        public double Lon { get; set; }
    }

    /// <summary>
    /// Tag values stay JSON strings, so a caller must parse lanes or height itself.
    /// </summary>
    public class OSMTags
    {
        [JsonPropertyName("lanes")]
        public string Lanes { get; set; }

        [JsonPropertyName("height")]
        public string Height { get; set; }
    }
}
