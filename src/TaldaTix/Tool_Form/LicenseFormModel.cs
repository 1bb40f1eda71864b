/*
 * Holds a flat set of public, settable string properties and four LicensedToolText members used as
 * display text for licensing, checkout and payment screens. It has no logic, so each value stays
 * null until something assigns it, and nothing here checks that a value was supplied.
 */
namespace TaldaTix.Language.Tool_Form;

/// <summary>
/// Has no explicit constructor, so the default parameterless one applies. Every member has a public
/// setter, so an instance can be filled by a deserializer or by direct assignment, and any code
/// holding a reference can change it later.
/// </summary>
public class LicenseFormModel
{
    public string ManageName { get; set; }

    public string CheckoutName { get; set; }

    public string Cancel { get; set; }

    public string Close { get; set; }

    public string Refresh { get; set; }

    public string Buy { get; set; }

    public string Renew { get; set; }

    public string Extend { get; set; }

    public string TryFree { get; set; }

    public string Unlock { get; set; }

    public string Open { get; set; }

    public string Done { get; set; }

    public string Later { get; set; }

    public string Until { get; set; }

    public string NeverExpires { get; set; }

    public string EndedOn { get; set; }

    /// <summary>
    /// Day and Days are separate properties, and the class never chooses between them. Code that
    /// shows a count must pick the singular form itself for 1 and the plural form for a count such
    /// as 3.
    /// </summary>
    public string Day { get; set; }

    public string Days { get; set; }

    public string DaysLeft { get; set; }

    public string SourceTrial { get; set; }

    public string SourceOrder { get; set; }

    public string SourceGrant { get; set; }

    public string SourceLegacy { get; set; }

    public string Offline { get; set; }

    public string SignIn { get; set; }

    public string ServerError { get; set; }

    /// <summary>
    /// The four LicensedToolText members are reference-typed and default to null like the strings.
    /// Reading a member of one of them without a null check throws NullReferenceException if that
    /// entry was never assigned.
    /// </summary>
    public LicensedToolText Formwork { get; set; }

    public LicensedToolText AdvancedFramingRebar { get; set; }

    public LicensedToolText AdvancedColumnRebar { get; set; }

    public LicensedToolText PileRebar { get; set; }

    public string LockedBadge { get; set; }

    public string ExpiredBadge { get; set; }

    public string UnlockTitle { get; set; }

    public string FreeFor { get; set; }

    public string NoPayment { get; set; }

    public string EndedTitle { get; set; }

    public string EndedText { get; set; }

    public string EndedTrialText { get; set; }

    public string TrialUsedTitle { get; set; }

    public string TrialUsedText { get; set; }

    public string NoTrialText { get; set; }

    public string LastLicence { get; set; }

    public string Ended { get; set; }

    public string NotNow { get; set; }

    public string SeePrices { get; set; }

    public string StartTrial { get; set; }

    public string AlreadyBought { get; set; }

    public string ViewLicences { get; set; }

    public string StillLocked { get; set; }

    /// <summary>
    /// MixedHeader and MixedHeaderParts are independent properties, and MixedRest and
    /// MixedRestParts are the same. Nothing keeps either pair in step, so if one is set and the
    /// other left null, only the calling code will notice.
    /// </summary>
    public string MixedHeader { get; set; }

    public string MixedHeaderParts { get; set; }

    public string MixedRest { get; set; }

    public string MixedRestParts { get; set; }

    public string MixedTrial { get; set; }

    public string MixedNothingElse { get; set; }

    public string MixedTag { get; set; }

    public string ReinforceCount { get; set; }

    public string ReinforceRest { get; set; }

    public string Columns { get; set; }

    public string Beams { get; set; }

    public string Piles { get; set; }

    public string PolygonSection { get; set; }

    public string HollowSection { get; set; }

    public string SlantedSection { get; set; }

    public string ArcBeam { get; set; }

    public string FlangedBeam { get; set; }

    public string AccountHint { get; set; }

    public string CheckedAt { get; set; }

    public string BuyLicences { get; set; }

    public string StatusActive { get; set; }

    public string StatusTrial { get; set; }

    public string StatusNotStarted { get; set; }

    public string StatusExpired { get; set; }

    public string StatusNone { get; set; }

    public string TrialAvailable { get; set; }

    public string NotBought { get; set; }

    public string Loading { get; set; }

    public string NoProducts { get; set; }

    public string TrialStartedToast { get; set; }

    public string Plans { get; set; }

    public string PromoCode { get; set; }

    public string Apply { get; set; }

    public string Summary { get; set; }

    public string Subtotal { get; set; }

    public string Discount { get; set; }

    public string Total { get; set; }

    public string PayWithPayPal { get; set; }

    public string SecurePayment { get; set; }

    public string PayNote { get; set; }

    public string EmptyCart { get; set; }

    public string Quoting { get; set; }

    public string NothingOnSale { get; set; }

    public string PerMonth { get; set; }

    public string PerYear { get; set; }

    public string FixedTerm { get; set; }

    public string PermanentTerm { get; set; }

    /// <summary>
    /// Month and Months, and Year and Years below, follow the same pattern as Day and Days.
    /// Singular and plural are stored apart, and choosing between them is left to the caller.
    /// </summary>
    public string Month { get; set; }

    public string Months { get; set; }

    public string Year { get; set; }

    public string Years { get; set; }

    public string QuantityRange { get; set; }

    public string Fewer { get; set; }

    public string More { get; set; }

    public string ActiveUntilExtends { get; set; }

    public string CodeApplied { get; set; }

    public string CodePlanUnlocked { get; set; }

    public string CodeInvalid { get; set; }

    public string CodeNotBetter { get; set; }

    public string ValidUntil { get; set; }

    public string RenewAutomatically { get; set; }

    public string RenewHint { get; set; }

    public string PayTitle { get; set; }

    public string OrderCreated { get; set; }

    public string WaitingPayPal { get; set; }

    public string WaitingPayPalHint { get; set; }

    public string TurnOn { get; set; }

    public string PaymentNote { get; set; }

    public string ReopenPayPal { get; set; }

    public string StillChecking { get; set; }

    public string NotCompleted { get; set; }

    /// <summary>
    /// PayPalCancelled and PayPalFailed are distinct strings. This class does not decide which one
    /// applies; the code that handles the payment outcome must pick the right one.
    /// </summary>
    public string PayPalCancelled { get; set; }

    public string PayPalFailed { get; set; }

    public string TryAgain { get; set; }

    public string TryAgainKeeps { get; set; }

    public string Support { get; set; }

    public string BrowserFailed { get; set; }

    public string AllSet { get; set; }

    public string ReceiptSent { get; set; }

    public string TrialStarted { get; set; }

    public string TrialUntil { get; set; }

    public string ReminderTitle { get; set; }

    public string ReminderToday { get; set; }

    public string ReminderRenew { get; set; }

    /// <summary>
    /// This is the last member, and like every other one it has no default or fallback. Null and an
    /// empty string are both possible values, and the class treats them no differently.
    /// </summary>
    public string ReminderTrial { get; set; }
}
