using System;
using System.Text.Json.Serialization;

namespace TaldaTix.HTTPServices.Discord
{
    /// <summary>
    /// A message of a Discord channel as the backend returns it
    /// </summary>
    public class DiscordMessage
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("author")]
        public string Author { get; set; }

        [JsonPropertyName("content")]
        public string Content { get; set; }

        [JsonPropertyName("timestamp")]
        public DateTime Timestamp { get; set; }

        [JsonPropertyName("image")]
        public DiscordEmbedImage Image { get; set; }
    }
}
