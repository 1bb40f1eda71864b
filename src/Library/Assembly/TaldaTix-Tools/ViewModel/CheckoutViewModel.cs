/*
 * Drives a checkout screen: it loads a catalog of plans from the licensing service, preselects
 * plans for the product keys it was given, and reprices the cart through the service whenever the
 * selection, the renewal flag or the typed code changes. Each change restarts a 400 ms timer, so a
 * burst of edits yields one quote request, and a version counter drops replies that a later
 * request has overtaken. A quote reporting an unlocked plan triggers a catalog reload for that
 * code, which adds plans not yet listed. Paying sends the same request flagged as an order, opens
 * the returned approval URL and closes the view.
 */
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using TaldaTix.Controls;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTPServices.Licensing;
using TaldaTix.Models.Licensing;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Licensing.ViewModel
{
    /// <summary>
    /// Checkout. Picks plans, takes a code, shows the price, and opens the
    /// PayPal page.
    /// </summary>
    public class CheckoutViewModel : LicensingViewModel
    {
        /// <summary>
        /// The products the checkout was opened for. Matching plans start
        /// selected once the catalog has loaded.
        /// </summary>
        private readonly List<string> requestedKeys;
        /// <summary>
        /// Debounce timer: every cart change stops and restarts it, and its tick runs one quote;
        /// while it is running CanPay is false, so payment never uses a price that is about to
        /// change.
        /// </summary>
        private readonly DispatcherTimer quoteTimer;
        /// <summary>
        /// Incremented by each QuoteAsync call; a call whose captured number no longer matches when
        /// its reply arrives discards that reply. E.g. calls 5 and 6 overlap and 5 returns last: 5
        /// != 6, so 5 returns without touching the display.
        /// </summary>
        private int quoteVersion;
        /// <summary>
        /// The code the current catalog was loaded with, null for the plain catalog; compared with
        /// the typed code so the same code does not trigger a second reload.
        /// </summary>
        private string catalogCode;
        private string code;
        private bool loadingCatalog;
        /// <summary>
        /// Set only after a successful load; LoadAsync uses it to load once, and LoadCatalogAsync
        /// uses its earlier value to preselect plans only on the first load.
        /// </summary>
        private bool catalogLoaded;
        private bool quoting;
        private Quote quote;
        private string quoteError;
        private string codeMessage;
        private bool codeOk;
        /// <summary>
        /// The raw checkbox value, which takes effect only through RenewActive, when the current
        /// selection also allows renewal.
        /// </summary>
        private bool renew;
        private readonly ObservableCollection<CheckoutPlanViewModel> plans = new ObservableCollection<CheckoutPlanViewModel>();
        private readonly ObservableCollection<SummaryLine> lines = new ObservableCollection<SummaryLine>();
        private readonly ObservableCollection<string> endDates = new ObservableCollection<string>();

        /// <summary>
        /// Plans on sale, each once.
        /// </summary>
        public ObservableCollection<CheckoutPlanViewModel> Plans => plans;

        /// <summary>
        /// Lines. What is being paid for, from the server, beside the total.
        /// </summary>
        public ObservableCollection<SummaryLine> Lines => lines;

        /// <summary>
        /// When each product would run out after this purchase.
        /// </summary>
        public ObservableCollection<string> EndDates => endDates;

        public ICommand ApplyCodeCommand { get; }

        public ICommand PayCommand { get; }

        /// <summary>
        /// What was sent for, once it exists.
        /// </summary>
        public CreatedOrder CreatedOrder { get; set; }

        public CheckoutViewModel(IEnumerable<string> productKeys)
        {
            // Copied to a list so later changes to the passed sequence cannot alter the
            // preselection; null becomes an empty list, which selects nothing.
            requestedKeys = productKeys?.ToList() ?? new List<string>();

            quoteTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(400) };
            quoteTimer.Tick += async (s, a) =>
            {
                // Stopped first so the tick fires once per pause, not again every 400 ms while the
                // quote is awaited.
                quoteTimer.Stop();
                await QuoteAsync();
            };

            ApplyCodeCommand = new RelayCommand(async a => await ApplyCodeAsync());
            // CartChanged and QuoteAsync ask WPF to re-evaluate this through
            // CommandManager.InvalidateRequerySuggested.
            PayCommand = new RelayCommand(async a => await PayAsync(), a => CanPay);
        }

        #region Code

        /// <summary>
        /// What the customer typed. Priced as they go, after a short pause.
        /// </summary>
        public string Code
        {
            get => code;
            set
            {
                code = value;
                OnPropertyChanged(k.zv.qtj());
                // Each keystroke reprices through the debounce timer; ApplyCodeCommand skips the
                // wait.
                CartChanged();
            }
        }

        #endregion

        #region Catalog

        public bool LoadingCatalog
        {
            get => loadingCatalog;
            set
            {
                loadingCatalog = value;
                OnPropertyChanged(k.zv.qtk());
                OnPropertyChanged(k.zv.qtl());
            }
        }

        /// <summary>
        /// True when the catalog has loaded and holds nothing to buy.
        /// </summary>
        public bool NothingOnSale => !LoadingCatalog && catalogLoaded && Plans.Count == 0;

        /// <summary>
        /// Loads the catalog once, refreshes the plans and prices the cart.
        /// </summary>
        public async Task LoadAsync()
        {
            // Later calls skip the service and only refresh the existing plans, so reopening
            // neither re-adds nor reselects plans.
            if (!catalogLoaded)
            {
                await LoadCatalogAsync(null);
            }

            foreach (var plan in Plans)
            {
                plan.Refresh();
            }

            // Priced directly rather than through the timer, so the total appears without the 400
            // ms delay.
            await QuoteAsync();
        }

        private async Task LoadCatalogAsync(string catalogFor)
        {
            Error = null;
            LoadingCatalog = true;

            try
            {
                var response = await LicensingService.CatalogAsync(catalogFor);
                // A failure leaves catalogLoaded and catalogCode unchanged, so the next LoadAsync
                // retries the plain catalog, and a code reload is retried on the next apply or
                // quote.
                if (!response.success || response.result == null)
                {
                    Error = LicensingText.Error(response);
                    return;
                }

                // Recorded only on success; a code catalog becomes the reference, so clearing the
                // code later does not reload the plain catalog.
                catalogCode = catalogFor;
                var firstLoad = !catalogLoaded;
                catalogLoaded = true;

                // Plans are merged by Id and never removed: a code catalog adds the plans it
                // unlocks and keeps those already shown, with their selection. New plans are
                // appended after the existing ones, so sort order holds only within each load.
                foreach (var plan in response.result.Plans.OrderBy(a => a.SortOrder))
                {
                    if (Plans.Any(a => a.Plan.Id == plan.Id))
                        continue;

                    Plans.Add(new CheckoutPlanViewModel(plan, CartChanged));
                }

                // Only the first successful load preselects, so a code reload does not reselect
                // plans the customer has since deselected.
                if (firstLoad)
                    SelectRequested();
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
            finally
            {
                LoadingCatalog = false;
                OnPropertyChanged(k.zv.qub());
            }
        }

        #endregion

        #region Plans

        public bool CartEmpty => !Plans.Any(a => a.Selected);

        public bool CanRenew
        {
            get
            {
                // Renewal needs exactly one selected plan that is renewable and whose term kind
                // matches one fixed value. Selecting a second plan turns CanRenew off but leaves
                // renew set, so RenewActive returns when the cart is again a single such plan.
                var selected = Plans.Where(a => a.Selected).ToList();
                if (selected.Count == 1 && selected[0].Plan.Renewable)
                    return selected[0].Plan.Term?.Kind == k.zv.mvb();

                return false;
            }
        }

        public bool Renew
        {
            get => renew;
            set
            {
                renew = value;
                if (value)
                {
                    // Only plans selected at this moment are reset. BuildRequest also sends
                    // quantity 1 for every selected plan while renewal is active, so plans
                    // selected later are priced as one as well.
                    foreach (var plan in Plans.Where(a => a.Selected))
                        plan.Quantity = 1;
                }

                OnPropertyChanged(k.zv.qtz());
                OnPropertyChanged(k.zv.qua());
                CartChanged();
            }
        }

        private bool RenewActive => renew && CanRenew;

        /// <summary>
        /// Quantity inputs lock while a renewal is active, since the request sends one of each
        /// regardless.
        /// </summary>
        public bool QuantityEnabled => !RenewActive;

        private void SelectRequested()
        {
            /// For each requested product not yet covered, the single-product
            /// plan is preferred, then the first by sort order.
            foreach (var key in requestedKeys)
            {
                // Example: with keys A and B and only a bundle plan covering {A, B}, A selects the
                // bundle and B is then skipped as already covered. With plans {A}, {A, B} and {B},
                // A picks {A} and B picks {B}.
                if (Plans.Any(a => a.Selected && a.Plan.ProductKeys.Contains(key)))
                    continue;

                var match = Plans.Where(a => a.Plan.ProductKeys.Contains(key))
                             .OrderBy(a => a.Plan.ProductKeys.Count == 1 ? 0 : 1)
                             .ThenBy(a => a.Plan.SortOrder)
                             .FirstOrDefault();

                // A key that no plan covers is ignored.
                if (match != null) match.Selected = true;
            }
        }

        private void CartChanged()
        {
            OnPropertyChanged(k.zv.qub());
            OnPropertyChanged(k.zv.quc());
            OnPropertyChanged(k.zv.qua());

            // Stop then Start restarts the full 400 ms wait, so only the last change in a burst
            // reaches QuoteAsync.
            quoteTimer.Stop();
            quoteTimer.Start();
            // Lets WPF re-query PayCommand, which now sees the running timer and disables payment.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region Quote

        public bool Quoting
        {
            get => quoting;
            set
            {
                quoting = value;
                OnPropertyChanged(k.zv.qtm());
                OnPropertyChanged(k.zv.qtn());
            }
        }

        public Quote Quote
        {
            get => quote;
            private set
            {
                quote = value;
                OnPropertyChanged(k.zv.qto());
                OnPropertyChanged(k.zv.qtp());
                OnPropertyChanged(k.zv.qtq());
                OnPropertyChanged(k.zv.qtr());
                OnPropertyChanged(k.zv.qts());
                OnPropertyChanged(k.zv.qtt());
                OnPropertyChanged(k.zv.qtn());
            }
        }

        public bool HasQuote => quote != null;

        /// <summary>
        /// Without a quote, subtotal and discount show a fixed placeholder, while Total shows zero
        /// formatted as money.
        /// </summary>
        public string Subtotal => quote != null ? LicensingText.Money(quote.SubtotalCents) : k.zv.ltw();

        /// <summary>
        /// Negated so the discount displays as a deduction.
        /// </summary>
        public string Discount => quote != null ? LicensingText.Money(-quote.DiscountCents) : k.zv.ltw();

        /// <summary>
        /// The lifted comparison gives false when there is no quote.
        /// </summary>
        public bool HasDiscount => quote?.DiscountCents > 0;

        public string Total => LicensingText.Money(quote?.TotalCents ?? 0);

        public string PayText => string.Format(Strings.PayWithPayPal, Total);

        public string QuoteError
        {
            get => quoteError;
            set
            {
                quoteError = value;
                OnPropertyChanged(k.zv.qtu());
                OnPropertyChanged(k.zv.qtv());
            }
        }

        public bool HasQuoteError => !string.IsNullOrEmpty(quoteError);

        public string CodeMessage
        {
            get => codeMessage;
            set
            {
                codeMessage = value;
                OnPropertyChanged(k.zv.qtw());
                OnPropertyChanged(k.zv.qtx());
            }
        }

        public bool HasCodeMessage => !string.IsNullOrEmpty(codeMessage);

        public bool CodeOk
        {
            get => codeOk;
            set
            {
                codeOk = value;
                OnPropertyChanged(k.zv.qty());
            }
        }

        private QuoteRequest BuildRequest(bool forOrder = false)
        {
            // Read once because RenewActive enumerates the plans each time it is evaluated.
            var renewActive = RenewActive;

            return new QuoteRequest
            {
                /// All of what is picked; a renewal always counts one of each.
                Items = Plans.Where(a => a.Selected)
                    .Select(a => !renewActive ? a.ToItem() : new CartItem { PlanId = a.Plan.Id, Quantity = 1 })
                    .ToList(),

                /// Blank is nothing to send, and a renewal takes no code.
                Code = renewActive || string.IsNullOrWhiteSpace(code) ? null : code.Trim(),

                /// Only when it goes on to become the order.
                Renew = forOrder && renewActive
            };
        }

        public async Task QuoteAsync()
        {
            // A direct call cancels a pending tick, so the same cart is not quoted twice.
            quoteTimer.Stop();

            // Incremented before the empty check, so emptying the cart also outdates any reply
            // still in flight.
            var version = ++quoteVersion;
            var request = BuildRequest();

            // An empty cart clears the display locally without calling the service.
            if (!request.Items.Any())
            {
                Quote      = null;
                QuoteError = null;
                CodeMessage = null;
                Lines.Clear();
                EndDates.Clear();
                return;
            }

            Quoting = true;

            try
            {
                var response = await LicensingService.QuoteAsync(request);

                /// A newer quote went out meanwhile; this one is stale.
                if (version != quoteVersion)
                    return;

                // On failure the old price is removed, so CanPay fails on both the missing quote
                // and the error.
                if (!response.success || response.result == null)
                {
                    Quote      = null;
                    Lines.Clear();
                    EndDates.Clear();
                    QuoteError = LicensingText.Error(response);
                    return;
                }

                QuoteError = null;
                // ShowQuote runs before any catalog reload, so the unlock message appears while
                // plans are fetched; Quoting stays true until that awaited reload finishes.
                ShowQuote(response.result);

                /// A code that unlocks a plan needs the catalog loaded for it.
                if (response.result.CodeStatus == k.zv.que() && catalogCode != request.Code)
                    await LoadCatalogAsync(request.Code);
            }
            catch (Exception ex)
            {
                // Errors from stale requests are dropped, like stale replies.
                if (version == quoteVersion)
                    QuoteError = ex.Message;
            }
            finally
            {
                // Only the newest request clears the flag; an older one finishing first leaves
                // Quoting true for the newer one.
                if (version == quoteVersion)
                    Quoting = false;

                // Runs for every request, stale or not, so PayCommand picks up the changed quote
                // state.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void ShowQuote(Quote result)
        {
            Quote = result;

            Lines.Clear();
            foreach (var line in result.Lines)
            {
                // A missing plan name falls back to the same placeholder used for absent prices.
                var name = line.PlanName?.Text ?? k.zv.ltw();

                /// The quantity goes in the name, and only with more than one.
                if (line.Term?.Kind == k.zv.mvb() && line.Quantity > 1)
                    name += $"{k.zv.ltc()}{line.Quantity}{k.zv.mht()}{LicensingText.Unit(line.Term, line.Quantity)}";

                Lines.Add(new SummaryLine { Name = name, Amount = LicensingText.Money(line.LineTotalCents) });
            }

            EndDates.Clear();
            // A null end date is shown as never expiring; otherwise the product name and date go
            // through ValidUntil.
            foreach (var endDate in result.EndDates)
                EndDates.Add(endDate.EndsAt == null
                    ? $"{LicensingText.Name(endDate.ProductKey)}{k.zv.ltg()}{Strings.NeverExpires}"
                    : string.Format(Strings.ValidUntil, LicensingText.Name(endDate.ProductKey), LicensingText.Date(endDate.EndsAt)));

            var appliedCode = result.Code;
            var status = result.CodeStatus;
            // The code status picks the message and whether it reads as success; any other status,
            // including none, clears the message but leaves CodeOk as it was.
            if (status == k.zv.qud())
            {
                // Shows the promotion's own amount off when present, otherwise the quote's whole
                // discount.
                CodeMessage = string.Format(Strings.CodeApplied, appliedCode, LicensingText.Money(result.Promotion?.AmountOffCents ?? result.DiscountCents));
                CodeOk      = true;
            }
            else if (status == k.zv.que())
            {
                CodeMessage = string.Format(Strings.CodePlanUnlocked, appliedCode);
                CodeOk      = true;
            }
            else if (status == k.zv.quf())
            {
                CodeMessage = string.Format(Strings.CodeInvalid, appliedCode);
                CodeOk      = false;
            }
            else if (status == k.zv.qug())
            {
                CodeMessage = string.Format(Strings.CodeNotBetter, appliedCode);
                CodeOk      = false;
            }
            else
            {
                CodeMessage = null;
            }
        }

        /// <summary>
        /// Applies the typed code at once: a new code reloads the catalog for
        /// it, then the cart is priced again.
        /// </summary>
        private async Task ApplyCodeAsync()
        {
            // The pending debounced quote is dropped because this method quotes at once.
            quoteTimer.Stop();

            var typed = string.IsNullOrWhiteSpace(code) ? null : code.Trim();
            // Reloading before pricing puts the plans a code unlocks into the list; QuoteAsync
            // then skips its own reload because catalogCode already equals the trimmed code.
            if (typed != null && typed != catalogCode)
                await LoadCatalogAsync(typed);

            await QuoteAsync();
        }

        #endregion

        #region Payment

        /// <summary>
        /// Payment needs a selected cart, a current quote with no error, no quote running or
        /// pending on the timer, and no other Busy operation.
        /// </summary>
        private bool CanPay => !CartEmpty && quote != null && !Quoting && !Busy && !HasQuoteError && !quoteTimer.IsEnabled;

        /// <summary>
        /// Creates the order, opens its approval page and closes the checkout.
        /// </summary>
        private async Task CreateOrderAsync()
        {
            // The only request that carries the renew flag; items and code are rebuilt from the
            // cart, which CanPay required to be quoted with no change pending.
            var response = await LicensingService.CreateOrderAsync(BuildRequest(true));
            if (!response.success || response.result?.Order == null)
            {
                Error = LicensingText.Error(response);
                return;
            }

            // The order is kept and the view closed even when no approval URL comes back.
            if (!string.IsNullOrEmpty(response.result.ApprovalUrl))
            {
                OpenInBrowser(response.result.ApprovalUrl);
            }

            CreatedOrder = response.result;
            Close();
        }

        private async Task PayAsync()
        {
            // Checked again so a call made while the command's enabled state lags behind does
            // nothing.
            if (!CanPay) return;

            Error = null;
            await Run(CreateOrderAsync);
        }

        /// <summary>
        /// Opens a URL in the default browser, warning the user when that fails.
        /// </summary>
        public static void OpenInBrowser(string url)
        {
            try
            {
                // UseShellExecute hands the URL to the shell, which opens it with the default
                // handler instead of treating it as a file to run.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception)
            {
                // Any failure to start is caught, and the URL is put in the warning text.
                BsDialog.Show(string.Format(LicensingText.Strings.BrowserFailed, url), null, BsTone.Warn, null);
            }
        }

        /// <summary>
        /// The items and the total, said back to the customer.
        /// </summary>
        public string Describe()
        {
            // Uses the names currently in Lines, so it reflects the last displayed quote rather
            // than the live selection.
            var items = string.Join(k.zv.ltr(), Lines.Select(a => a.Name));
            return string.Format(Strings.TryAgainKeeps, items, Total);
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Stops the pending quote timer.
        /// </summary>
        public void Stop() => quoteTimer.Stop();

        #endregion
    }
}
