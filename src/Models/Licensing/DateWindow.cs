using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// From when until when a plan is on sale; an open end is null.
    /// </summary>
    public class DateWindow
    {
        [JsonPropertyName("startsAt")]
        public System.DateTime? StartsAt { get; set; }

        [JsonPropertyName("endsAt")]
        public System.DateTime? EndsAt { get; set; }
    }
}
