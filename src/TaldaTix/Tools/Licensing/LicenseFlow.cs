using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaldaTix.Controls;
using TaldaTix.HTTPServices.Licensing;
using TaldaTix.Models.Licensing;
using TaldaTix.Tools.Licensing.View;
using TaldaTix.Tools.Licensing.ViewModel;

namespace TaldaTix.Tools.Licensing
{
    /// <summary>
    /// The ways into licensing: the user's licences, a locked tool, the checkout and the
    /// reminder before a licence ends.
    /// </summary>
    public static class LicenseFlow
    {
        /// <summary>
        /// Shows what the signed-in user holds, and offers to buy what they do not.
        /// </summary>
        public static void ShowLicences()
        {
            var strings = LicensingText.Strings;
            var response = Wait(LicensingService.MyLicencesAsync);
            if (!response.success)
            {
                BsDialog.Show(LicensingText.Error(response), strings.ManageName, BsTone.Warn, null);
                return;
            }

            if (BsDialog.Confirm(Describe(response.result), strings.ManageName, strings.BuyLicences, strings.Close))
                ShowCheckout(response.result.Licences.Where(a => !a.Active).Select(a => a.ProductKey));
        }

        /// <summary>
        /// One line per product: its name and where its licence stands.
        /// </summary>
        public static string Describe(MyLicences licences)
        {
            var strings = LicensingText.Strings;
            var lines = licences.Licences.Select(a =>
            {
                var status = State(a) switch
                {
                    LicenceState.Active => a.EndsAt == null ? strings.NeverExpires : string.Format(strings.Until, LicensingText.Date(a.EndsAt)),
                    LicenceState.Trial => $"{strings.StatusTrial}{k.zv.ltr()}{string.Format(strings.Until, LicensingText.Date(a.EndsAt))}",
                    LicenceState.NotStarted => strings.StatusNotStarted,
                    LicenceState.Expired => string.Format(strings.EndedOn, LicensingText.Date(a.EndsAt)),
                    _ => a.TrialAvailable ? strings.TrialAvailable : strings.NotBought
                };
                return $"{LicensingText.Name(a.ProductKey)}{k.zv.ltg()}{status}";
            });

            return string.Join(Environment.NewLine, lines.DefaultIfEmpty(strings.NoProducts));
        }

        public static LicenceState State(LicenceStatus licence)
        {
            if (licence.Active)
                return licence.IsTrial ? LicenceState.Trial : LicenceState.Active;

            if (licence.Entitlements.Any(a => a.StartsAt > DateTime.UtcNow))
                return LicenceState.NotStarted;

            return licence.Entitlements.Any() ? LicenceState.Expired : LicenceState.None;
        }

        /// <summary>
        /// Asks the licensing server about a tool's product before it runs. Only an active
        /// licence, or a trial the server has just started, lets it run; without an answer
        /// from the server there is nothing to offer and the tool stays locked.
        /// </summary>
        public static LockedToolOutcome Unlock(string productKey)
        {
            var check = LicenseGate.Check(productKey);
            if (check == null)
                return LockedToolOutcome.NotNow;

            if (check.Active)
            {
                Remind(check);
                return LockedToolOutcome.Active;
            }

            var strings = LicensingText.Strings;
            var name = LicensingText.Name(productKey);
            if (check.TrialAvailable)
            {
                var offer = $"{LicensingText.Tool(productKey)?.Lead}{Environment.NewLine}{string.Format(strings.FreeFor, check.TrialDays)}{k.zv.ltr()}{strings.NoPayment}";
                if (!BsDialog.Confirm(offer, string.Format(strings.UnlockTitle, name), strings.StartTrial, strings.NotNow))
                    return LockedToolOutcome.NotNow;

                var trial = Wait(() => LicensingService.StartTrialAsync(productKey));
                if (!trial.success || trial.result?.Active != true || trial.result.ProductKey != productKey)
                {
                    BsDialog.Show(LicensingText.Error(trial), string.Format(strings.UnlockTitle, name), BsTone.Warn, null);
                    return LockedToolOutcome.NotNow;
                }

                BsDialog.Show(string.Format(strings.TrialUntil, name, LicensingText.Date(trial.result.EndsAt)), strings.TrialStarted, BsTone.Ok, null);
                return LockedToolOutcome.TrialStarted;
            }

            var ended = check.EndsAt != null;
            var text = ended
                ? string.Format(check.IsTrial ? strings.EndedTrialText : strings.EndedText, name, LicensingText.Date(check.EndsAt))
                : string.Format(strings.NoTrialText, name);
            if (!BsDialog.Confirm(text, ended ? strings.EndedTitle : string.Format(strings.UnlockTitle, name), strings.SeePrices, strings.NotNow))
                return LockedToolOutcome.NotNow;

            ShowCheckout(new[] { productKey });
            return LockedToolOutcome.Buy;
        }

        /// <summary>
        /// Opens the checkout with the products' plans picked; gives the order once one is made.
        /// </summary>
        public static CreatedOrder ShowCheckout(IEnumerable<string> productKeys)
        {
            var viewModel = new CheckoutViewModel(productKeys);
            new frmCheckout(viewModel).ShowDialog();
            return viewModel.CreatedOrder;
        }

        /// <summary>
        /// Reminds once a day, in the last days of a licence that ends.
        /// </summary>
        private static void Remind(LicenceCheck check)
        {
            var today = DateTime.Today;
            var state = Properties.Settings.Default.LicenceReminders;
            if (!ReminderViewModel.IsDue(state, check, today))
                return;

            Properties.Settings.Default.LicenceReminders = ReminderViewModel.Reminded(state, check.ProductKey, today);
            Properties.Settings.Default.Save();
            ShowReminder(new ReminderViewModel(check));
        }

        private static void ShowReminder(ReminderViewModel viewModel)
        {
            new frmLicenceReminder(viewModel).ShowDialog();
            if (viewModel.Renewing)
                ShowCheckout(new[] { viewModel.ProductKey });
        }

        private static T Wait<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();
    }
}
