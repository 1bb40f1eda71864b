/*
 * Maps a Discord embed image to the JSON names url, width and height; the size fields are nullable
 * so they can stay unset.
 */
using System.Text.Json.Serialization;

namespace TaldaTix.HTTPServices.Discord
{
    public class DiscordEmbedImage
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }

        [JsonPropertyName("width")]
        public int? Width { get; set; }

        [JsonPropertyName("height")]
        public int? Height { get; set; }
    }
}
