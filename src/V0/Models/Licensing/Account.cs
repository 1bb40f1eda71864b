using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing;

/// <summary>A person as the licensing surface names them.</summary>
public class Person
{
    [JsonPropertyName("id")] public string Id { get; set; }
    [JsonPropertyName("email")] public string Email { get; set; }
    [JsonPropertyName("name")] public string Name { get; set; }
}

/// <summary>
/// A payment provider's identifiers for one payment.
/// </summary>
public class PaymentProvider
{
    [JsonPropertyName("name")] public string Name { get; set; }
    [JsonPropertyName("paymentId")] public string PaymentId { get; set; }
    [JsonPropertyName("payerId")] public string PayerId { get; set; }
    [JsonPropertyName("saleId")] public string SaleId { get; set; }
}
