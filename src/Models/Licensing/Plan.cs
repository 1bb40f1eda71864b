/*
 * Holds one plan as a plain data object for System.Text.Json, each property bound to the camelCase
 * key in its attribute. It has no behaviour; nested values are other model types.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    public class Plan
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public LocalizedText Name { get; set; }

        [JsonPropertyName("description")]
        public LocalizedText Description { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new instance or JSON without this key gives an empty list;
        /// an explicit JSON null still sets null.
        /// </summary>
        [JsonPropertyName("productKeys")]
        public List<string> ProductKeys { get; set; } = new List<string>();

        [JsonPropertyName("term")]
        public Term Term { get; set; }

        [JsonPropertyName("quantity")]
        public QuantityRange Quantity { get; set; }

        [JsonPropertyName("priceCents")]
        public long PriceCents { get; set; }

        /// <summary>
        /// Nullable, so a missing key stays null, distinct from zero.
        /// </summary>
        [JsonPropertyName("compareAtPriceCents")]
        public long? CompareAtPriceCents { get; set; }

        [JsonPropertyName("currency")]
        public string Currency { get; set; }

        [JsonPropertyName("saleWindow")]
        public DateWindow SaleWindow { get; set; }

        [JsonPropertyName("visibility")]
        public string Visibility { get; set; }

        [JsonPropertyName("limit")]
        public PlanLimit Limit { get; set; }

        [JsonPropertyName("soldCount")]
        public int SoldCount { get; set; }

        /// <summary>
        /// Unlike SoldCount, which reads as 0 when missing, this stays null when absent.
        /// </summary>
        [JsonPropertyName("remaining")]
        public int? Remaining { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }

        [JsonPropertyName("version")]
        public int Version { get; set; }

        [JsonPropertyName("previousVersionId")]
        public string PreviousVersionId { get; set; }

        [JsonPropertyName("renewable")]
        public bool Renewable { get; set; }

        [JsonPropertyName("sortOrder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Nullable, so missing timestamps stay null rather than DateTime.MinValue.
        /// </summary>
        [JsonPropertyName("createdAt")]
        public System.DateTime? CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        public System.DateTime? UpdatedAt { get; set; }
    }
}
