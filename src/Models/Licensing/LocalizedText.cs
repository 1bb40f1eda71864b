using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// A name or description the server sends in each language of the add-in.
    /// </summary>
    public class LocalizedText
    {
        [JsonPropertyName("en")]
        public string En { get; set; }

        [JsonPropertyName("vi")]
        public string Vi { get; set; }

        /// <summary>
        /// The text in the add-in's language, else the English one.
        /// </summary>
        [JsonIgnore]
        public string Text => Properties.Settings.Default.language != Env.EN && !string.IsNullOrEmpty(Vi) ? Vi : En ?? Vi;
    }
}
