using System;
using System.Globalization;
using System.Net;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.Language;
using TaldaTix.Language.Tool_Form;
using TaldaTix.Models.Licensing;

namespace TaldaTix.Tools.Licensing
{
    /// <summary>
    /// The licensing windows' words: the language strings, and money, dates, units and
    /// product names written the same way everywhere.
    /// </summary>
    public static class LicensingText
    {
        public static LicenseFormModel Strings => LanguageModel.Instance.ToolForm.LicenseForm;

        /// <summary>
        /// Why a call to the licensing server did not give an answer.
        /// </summary>
        public static string Error<T>(HttpResponseModel<T> response)
        {
            if (response == null || response.statusCode == 0)
                return Strings.Offline;

            if (response.statusCode == HttpStatusCode.Unauthorized)
                return Strings.SignIn;

            return string.IsNullOrEmpty(response.message) ? Strings.ServerError : response.message;
        }

        /// <summary>
        /// An amount in cents, as dollars.
        /// </summary>
        public static string Money(long cents)
        {
            var amount = (Math.Abs(cents) / 100m).ToString("N2", CultureInfo.InvariantCulture);
            return cents < 0 ? $"-${amount}" : $"${amount}";
        }

        public static string Date(DateTime? date) => date?.ToLocalTime().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) ?? string.Empty;

        /// <summary>
        /// The unit a number of a term's lengths is counted in: month(s) or year(s).
        /// </summary>
        public static string Unit(Term term, int quantity)
        {
            var count = Math.Max(1, term?.Length ?? 1) * quantity;
            if (term?.Unit == Term.Year)
                return count == 1 ? Strings.Year : Strings.Years;

            return count == 1 ? Strings.Month : Strings.Months;
        }

        /// <summary>
        /// A product's name in the add-in's language.
        /// </summary>
        public static string Name(string productKey) => Tool(productKey)?.Name ?? productKey;

        public static LicensedToolText Tool(string productKey) => productKey switch
        {
            ProductKeys.Formwork => Strings.Formwork,
            ProductKeys.AdvancedFramingRebar => Strings.AdvancedFramingRebar,
            ProductKeys.AdvancedColumnRebar => Strings.AdvancedColumnRebar,
            ProductKeys.PileRebar => Strings.PileRebar,
            _ => null
        };
    }
}
