using System.Collections.Generic;
using System.Text.Json.Serialization;
using TaldaTix.Resources;

namespace TaldaTix.Models.Licensing;

/// <summary>One line of a quote request: a plan, and how many seats.</summary>
public class CartItem
{
    [JsonPropertyName("planId")] public string PlanId { get; set; }
    [JsonPropertyName("quantity")] public int Quantity { get; set; }
}

/// <summary>
/// The body of a quote request.
/// </summary>
public class QuoteRequest
{
    [JsonPropertyName("items")] public List<CartItem> Items { get; set; } = new();

    /// <summary>An optional promotion the user typed; the server applies it or says why
    /// not in Quote.CodeStatus.</summary>
    [JsonPropertyName("code")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string Code { get; set; }

    /// <summary>Whether the quote is for a renewal; omitted when false.</summary>
    [JsonPropertyName("renew")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool Renew { get; set; }
}

/// <summary>One line of a quote's tally.</summary>
public class QuoteLine
{
    [JsonPropertyName("planId")] public string PlanId { get; set; }
    [JsonPropertyName("planVersion")] public int PlanVersion { get; set; }
    [JsonPropertyName("planName")] public LocalizedText PlanName { get; set; }
    /// <summary>The products the plan unlocks.</summary>
    [JsonPropertyName("productKeys")] public List<string> ProductKeys { get; set; } = new();
    [JsonPropertyName("term")] public Term Term { get; set; }
    [JsonPropertyName("quantity")] public int Quantity { get; set; }
    [JsonPropertyName("unitPriceCents")] public long UnitPriceCents { get; set; }
    [JsonPropertyName("compareAtPriceCents")] public long? CompareAtPriceCents { get; set; }
    [JsonPropertyName("lineTotalCents")] public long LineTotalCents { get; set; }
}

/// <summary>The dates a product's access starts and ends.</summary>
public class EndDate
{
    [JsonPropertyName("productKey")] public string ProductKey { get; set; }
    [JsonPropertyName("startsAt")] public System.DateTime? StartsAt { get; set; }
    [JsonPropertyName("endsAt")] public System.DateTime? EndsAt { get; set; }
}

/// <summary>The promotion applied to a quote.</summary>
public class AppliedPromotion
{
    [JsonPropertyName("id")] public string Id { get; set; }
    [JsonPropertyName("name")] public string Name { get; set; }
    /// <summary>The customer-facing code.</summary>
    [JsonPropertyName("code")] public string Code { get; set; }
    /// <summary>The amount off, in cents.</summary>
    [JsonPropertyName("amountOffCents")] public long AmountOffCents { get; set; }
}

public class Quote
{
    // The Quote.CodeStatus values a UI switches on.
    public const string CodeNone = "none";
    public const string CodeApplied = "applied";
    public const string CodePlanUnlocked = "plan-unlocked";
    public const string CodeInvalid = "invalid";
    public const string CodeNotBetter = "not-better";

    [JsonPropertyName("lines")] public List<QuoteLine> Lines { get; set; } = new();
    [JsonPropertyName("subtotalCents")] public long SubtotalCents { get; set; }
    [JsonPropertyName("discountCents")] public long DiscountCents { get; set; }
    [JsonPropertyName("totalCents")] public long TotalCents { get; set; }
    [JsonPropertyName("currency")] public string Currency { get; set; }
    /// <summary>The promotion in effect, when one applies.</summary>
    [JsonPropertyName("promotion")] public AppliedPromotion Promotion { get; set; }
    /// <summary>Echoes the request's code.</summary>
    [JsonPropertyName("code")] public string Code { get; set; }
    /// <summary>One of the Code* values above.</summary>
    [JsonPropertyName("codeStatus")] public string CodeStatus { get; set; }
    /// <summary>The dates existing access starts and ends, per product.</summary>
    [JsonPropertyName("endDates")] public List<EndDate> EndDates { get; set; } = new();
}
