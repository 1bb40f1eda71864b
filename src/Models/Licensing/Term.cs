using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// How long a plan's access runs: a number of months or years, or for good.
    /// </summary>
    public class Term
    {
        public const string Duration = "duration";
        public const string Permanent = "permanent";

        public const string Month = "month";
        public const string Year = "year";

        /// <summary>One of Duration or Permanent.</summary>
        [JsonPropertyName("kind")]
        public string Kind { get; set; }

        /// <summary>Month or Year, for a duration.</summary>
        [JsonPropertyName("unit")]
        public string Unit { get; set; }

        /// <summary>How many units one seat buys.</summary>
        [JsonPropertyName("length")]
        public int Length { get; set; }
    }
}
