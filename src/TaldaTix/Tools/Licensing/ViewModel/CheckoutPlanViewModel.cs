/*
 * Holds one checkout plan's state for binding: whether it is picked, and a quantity kept within
 * the plan's minimum and maximum. Changes to either are reported to the owner through the callback
 * given at construction, and the price, term and range texts are built from the plan on each read.
 * ToItem turns the current quantity into a cart line.
 */
using System;
using System.Windows.Input;
using TaldaTix.Models.Licensing;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Licensing.ViewModel
{
    /// <summary>
    /// One plan in the checkout: picked or not, and how many.
    /// </summary>
    public class CheckoutPlanViewModel : BaseViewModel
    {
        /// <summary>
        /// Owner's callback; it runs on every selection change, and on quantity changes only while
        /// the plan is selected.
        /// </summary>
        private readonly Action changed;
        private bool selected;
        private int quantity;

        public Plan Plan { get; }

        public ICommand FewerCommand { get; }

        public ICommand MoreCommand { get; }

        public CheckoutPlanViewModel(Plan plan, Action changed)
        {
            Plan = plan;
            this.changed = changed;
            // Starts at the smallest allowed quantity, so a new plan is always within range.
            quantity = Min;

            // The predicates disable the buttons at the bounds; the Quantity setter clamps in any
            // case.
            FewerCommand = new RelayCommand<object>(a => Quantity--, new Predicate<object>(a => Quantity > Min));
            MoreCommand = new RelayCommand<object>(a => Quantity++, new Predicate<object>(a => Quantity < Max));
        }

        /// <summary>
        /// Never below 1: a missing minimum, or a minimum of 0, gives 1.
        /// </summary>
        private int Min => Math.Max(1, Plan.Quantity?.Min ?? 1);

        /// <summary>
        /// Never below Min: a maximum of 2 with a minimum of 3 gives 3, and a missing maximum fixes
        /// the quantity at Min.
        /// </summary>
        private int Max => Math.Max(Min, Plan.Quantity?.Max ?? Min);

        public bool Selected
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged(nameof(Selected));
                changed?.Invoke();
            }
        }

        /// <summary>
        /// How many, kept within the plan's range.
        /// </summary>
        public int Quantity
        {
            get => quantity;
            set
            {
                // Clamps, e.g. with a range of 1 to 5, setting 9 stores 5 and setting 0 stores 1.
                quantity = Math.Min(Max, Math.Max(Min, value));
                OnPropertyChanged(nameof(Quantity));
                if (selected) changed?.Invoke();
            }
        }

        public string Name => Plan.Name?.Text ?? Plan.Id;

        public string Description => Plan.Description?.Text;

        /// <summary>
        /// The price of one, with its term.
        /// </summary>
        public string Price
        {
            get
            {
                var strings = LicensingText.Strings;
                var price = LicensingText.Money(Plan.PriceCents);
                // Any term that is not a duration, a missing term included, is written as
                // permanent.
                if (Plan.Term?.Kind != Term.Duration)
                    return $"{price}{k.zv.ltg()}{strings.PermanentTerm}";

                // One month or one year reads as a per-unit price.
                if (Plan.Term.Length <= 1)
                    return $"{price}{(Plan.Term.Unit == Term.Year ? strings.PerYear : strings.PerMonth)}";

                // Longer terms name their length, e.g. a 3-month term: Unit gets count 3 × 1 = 3,
                // so the plural unit is used.
                return $"{price}{k.zv.ltg()}{string.Format(strings.FixedTerm, Plan.Term.Length, LicensingText.Unit(Plan.Term, 1))}";
            }
        }

        /// <summary>
        /// Shown only when it is above the price; a missing compare price makes the comparison
        /// false and gives null.
        /// </summary>
        public string CompareAtPrice => Plan.CompareAtPriceCents > Plan.PriceCents ? LicensingText.Money(Plan.CompareAtPriceCents.Value) : null;

        /// <summary>
        /// The quantity controls matter only when the range holds more than one value.
        /// </summary>
        public bool HasQuantity => Max > Min;

        public string QuantityRange => string.Format(LicensingText.Strings.QuantityRange, Min, Max);

        /// <summary>
        /// The texts again, once the language may have changed.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(Price));
            OnPropertyChanged(nameof(QuantityRange));
        }

        /// <summary>
        /// Uses the clamped quantity, so the cart line is within the plan's range.
        /// </summary>
        public CartItem ToItem() => new CartItem { PlanId = Plan.Id, Quantity = Quantity };
    }
}
