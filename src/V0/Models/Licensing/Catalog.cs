/*
 * Lists the products and plans on offer; each list starts empty, so a missing JSON field leaves it
 * empty rather than null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing;

public class Catalog
{
    [JsonPropertyName("products")]
    public List<Product> Products { get; set; } = new();

    [JsonPropertyName("plans")]
    public List<Plan> Plans { get; set; } = new();
}
