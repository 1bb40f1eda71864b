using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using TaldaTix.Resources;

namespace TaldaTix.Models.Licensing;

/// <summary>
/// Result of a licence check for one product &mdash; what the client uses to light up the
/// product.
/// </summary>
public class LicenceCheck
{
    [JsonPropertyName("productKey")] public string ProductKey { get; set; }
    [JsonPropertyName("active")] public bool Active { get; set; }
    [JsonPropertyName("endsAt")] public DateTime? EndsAt { get; set; }
    [JsonPropertyName("source")] public string Source { get; set; }
    [JsonPropertyName("daysLeft")] public int? DaysLeft { get; set; }
    /// <summary>True when the caller can still start this product's trial.</summary>
    [JsonPropertyName("trialAvailable")] public bool TrialAvailable { get; set; }
    [JsonPropertyName("trialDays")] public int TrialDays { get; set; }

    /// <summary>The active grant is a trial.</summary>
    [JsonIgnore] public bool IsTrial => Source == Entitlement.SourceTrial;
}

/// <summary>
/// One grant of access to one product.
/// </summary>
public class Entitlement
{
    /// <summary>A free trial.</summary>
    public const string SourceTrial = "trial";
    /// <summary>Bought.</summary>
    public const string SourceOrder = "order";
    /// <summary>Given by an admin.</summary>
    public const string SourceGrant = "grant";
    /// <summary>Access carried over from before the current licensing.</summary>
    public const string SourceLegacy = "legacy";

    [JsonPropertyName("id")] public string Id { get; set; }
    [JsonPropertyName("userId")] public string UserId { get; set; }
    /// <summary>Who the grant is for.</summary>
    [JsonPropertyName("userEmail")] public string UserEmail { get; set; }
    [JsonPropertyName("productKey")] public string ProductKey { get; set; }
    [JsonPropertyName("source")] public string Source { get; set; }
    [JsonPropertyName("orderId")] public string OrderId { get; set; }
    [JsonPropertyName("orderNumber")] public string OrderNumber { get; set; }
    [JsonPropertyName("grantedBy")] public Person GrantedBy { get; set; }
    [JsonPropertyName("reason")] public string Reason { get; set; }
    [JsonPropertyName("startsAt")] public DateTime? StartsAt { get; set; }
    [JsonPropertyName("endsAt")] public DateTime? EndsAt { get; set; }
    [JsonPropertyName("status")] public string Status { get; set; }
    [JsonPropertyName("revokedAt")] public DateTime? RevokedAt { get; set; }
    [JsonPropertyName("revokeReason")] public string RevokeReason { get; set; }
    [JsonPropertyName("createdAt")] public DateTime? CreatedAt { get; set; }
}

/// <summary>One product's licence status.</summary>
public class LicenceStatus : LicenceCheck
{
    [JsonPropertyName("product")] public Product Product { get; set; }
    [JsonPropertyName("entitlements")] public List<Entitlement> Entitlements { get; set; } = new();
}

public class Subscription
{
    [JsonPropertyName("id")] public string Id { get; set; }
    [JsonPropertyName("planId")] public string PlanId { get; set; }
    [JsonPropertyName("planName")] public LocalizedText PlanName { get; set; }
    [JsonPropertyName("productKeys")] public List<string> ProductKeys { get; set; } = new();
    [JsonPropertyName("status")] public string Status { get; set; }
    [JsonPropertyName("nextBillingAt")] public DateTime? NextBillingAt { get; set; }
}

/// <summary>
/// Everything the caller holds, in one call:
///   { licences: LicenceStatus[], subscriptions: Subscription[] }
/// </summary>
public class MyLicences
{
    [JsonPropertyName("licences")] public List<LicenceStatus> Licences { get; set; } = new();
    [JsonPropertyName("subscriptions")] public List<Subscription> Subscriptions { get; set; } = new();
}

/// <summary>Body for starting a trial.</summary>
public class TrialRequest
{
    [JsonPropertyName("productKey")] public string ProductKey { get; set; }
}
