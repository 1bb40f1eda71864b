using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// A licensable product, named by one of the ProductKeys.
    /// </summary>
    public class Product
    {
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("name")]
        public LocalizedText Name { get; set; }

        [JsonPropertyName("description")]
        public LocalizedText Description { get; set; }
    }
}
