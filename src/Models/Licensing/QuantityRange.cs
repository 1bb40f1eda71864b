using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// How many of a plan can go in one order.
    /// </summary>
    public class QuantityRange
    {
        [JsonPropertyName("min")]
        public int Min { get; set; } = 1;

        [JsonPropertyName("max")]
        public int Max { get; set; } = 1;
    }
}
