using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using TaldaTix.Models.Licensing;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Licensing.ViewModel
{
    /// <summary>
    /// The reminder shown in a licence's last days: renew now, or later.
    /// The LicenceReminders setting keeps the day each product was last reminded,
    /// as "KEY=yyyy-MM-dd;KEY=yyyy-MM-dd".
    /// </summary>
    public class ReminderViewModel : LicensingViewModel
    {
        /// <summary>How many days before the end the reminders start.</summary>
        public const int Days = 7;

        private const string DayFormat = "yyyy-MM-dd";

        public string ProductKey { get; }

        public string Title { get; }

        public string Message { get; }

        public string RenewText { get; }

        /// <summary>True once the user chose to renew.</summary>
        public bool Renewing { get; private set; }

        public ICommand RenewCommand { get; }

        public ICommand LaterCommand { get; }

        public ReminderViewModel(LicenceCheck check)
        {
            ProductKey = check.ProductKey;

            var name = LicensingText.Name(check.ProductKey);
            var daysLeft = DaysLeft(check, DateTime.Today);
            Title = string.Format(Strings.ReminderTitle, name);
            Message = daysLeft <= 0
                ? string.Format(Strings.ReminderToday, name)
                : string.Format(check.IsTrial ? Strings.ReminderTrial : Strings.ReminderRenew, name, daysLeft, LicensingText.Date(check.EndsAt));
            RenewText = check.IsTrial ? Strings.Buy : Strings.Renew;

            RenewCommand = new RelayCommand<object>(a =>
            {
                Renewing = true;
                Close();
            });
            LaterCommand = new RelayCommand<object>(a => Close());
        }

        private static int DaysLeft(LicenceCheck check, DateTime today)
            => check.DaysLeft ?? (int)Math.Ceiling((check.EndsAt.Value.ToLocalTime().Date - today).TotalDays);

        /// <summary>
        /// An active licence that ends within the last days, not yet reminded today.
        /// </summary>
        public static bool IsDue(string state, LicenceCheck check, DateTime today)
        {
            if (check == null || !check.Active || check.EndsAt == null || DaysLeft(check, today) > Days)
                return false;

            return LastReminded(state, check.ProductKey) != today.ToString(DayFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The state with the product reminded today.
        /// </summary>
        public static string Reminded(string state, string productKey, DateTime today)
        {
            var entries = (state ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Where(a => a.Split('=')[0] != productKey)
                .Append($"{productKey}={today.ToString(DayFormat, CultureInfo.InvariantCulture)}");
            return string.Join(";", entries);
        }

        private static string LastReminded(string state, string productKey)
            => (state ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Split('='))
                .Where(a => a.Length == 2 && a[0] == productKey)
                .Select(a => a[1])
                .FirstOrDefault();
    }
}
