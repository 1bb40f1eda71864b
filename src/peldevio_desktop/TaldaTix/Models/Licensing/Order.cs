/*
 * Models the JSON for a checkout order and for the envelope returned when an order is created.
 * JsonPropertyName attributes map each camelCase JSON name onto a property. Money is held as whole
 * cents in long fields, with Currency as a separate string. Lines and EndDates start as empty
 * lists, so a payload that omits them leaves them empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing;

/// <summary>
/// Checkout order payload returned by `POST /api/orders`.
/// Date and string fields can be null while the order is still pending.
/// </summary>
public class Order
{
    /// <summary>
    /// Expected values for Status. Status is a plain string, so an unlisted value from the server
    /// still deserializes, and callers compare it against these constants with string equality.
    /// </summary>
    public const string Pending = "pending";
    public const string Paid = "paid";
    public const string Cancelled = "cancelled";
    public const string Failed = "failed";
    public const string Refunded = "refunded";

    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("number")]
    public string Number { get; set; }

    [JsonPropertyName("user")]
    public Person User { get; set; }

    [JsonPropertyName("lines")]
    public List<QuoteLine> Lines { get; set; } = new();

    [JsonPropertyName("promotion")]
    public AppliedPromotion Promotion { get; set; }

    /// <summary>
    /// The three cent amounts are read independently, and nothing here recomputes TotalCents from
    /// SubtotalCents and DiscountCents.
    /// </summary>
    [JsonPropertyName("subtotalCents")]
    public long SubtotalCents { get; set; }

    [JsonPropertyName("discountCents")]
    public long DiscountCents { get; set; }

    [JsonPropertyName("totalCents")]
    public long TotalCents { get; set; }

    [JsonPropertyName("currency")]
    public string Currency { get; set; }

    [JsonPropertyName("status")]
    public string Status { get; set; }

    [JsonPropertyName("provider")]
    public PaymentProvider Provider { get; set; }

    [JsonPropertyName("endDates")]
    public List<EndDate> EndDates { get; set; } = new();

    [JsonPropertyName("subscriptionId")]
    public string SubscriptionId { get; set; }

    /// <summary>
    /// The timestamps are nullable, so an absent or null JSON value stays null instead of becoming
    /// DateTime.MinValue.
    /// </summary>
    [JsonPropertyName("createdAt")]
    public DateTime? CreatedAt { get; set; }

    [JsonPropertyName("paidAt")]
    public DateTime? PaidAt { get; set; }

    [JsonPropertyName("refundedAt")]
    public DateTime? RefundedAt { get; set; }

    [JsonPropertyName("refundReason")]
    public string RefundReason { get; set; }

    [JsonPropertyName("receiptSentAt")]
    public DateTime? ReceiptSentAt { get; set; }
}

/// <summary>Response envelope for `POST /api/orders`.</summary>
public class CreatedOrder
{
    [JsonPropertyName("order")]
    public Order Order { get; set; }

    /// <summary>
    /// The approval link is read from the top level of the response, next to the order rather than
    /// inside it.
    /// </summary>
    [JsonPropertyName("approvalUrl")]
    public string ApprovalUrl { get; set; }
}
