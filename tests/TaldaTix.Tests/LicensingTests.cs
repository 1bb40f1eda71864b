/*
 * Exercises the licence check, the token refresh, the mixed-selection decision and the quote
 * request against a local test server whose answer each test gives as a function of the request.
 * Every test points the static UrlPathVariable.mainUrl at its own server. It then asserts on both
 * the outcome and the exact request line, path and body that server.Seen recorded.
 */
using System.Text.Json;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Licensing;
using TaldaTix.Models.Licensing;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.Licensing.ViewModel;
using Xunit;
using Settings = TaldaTix.Properties.Settings;

namespace TaldaTix.Tests
{
    /// <summary>
    /// The licensing server here is a listener on 127.0.0.1 that each test starts.
    /// </summary>
    public class LicensingTests
    {
        public LicensingTests()
        {
            // xUnit creates a new instance for each test, so English texts are loaded before every
            // one of them.
            TestLanguage.English();
        }

        /// <summary>
        /// Points the shared mainUrl at the new server before returning it, with a trailing slash
        /// after the server's Url. Callers dispose the server, but mainUrl keeps its value
        /// afterwards.
        /// </summary>
        private static TestServer LicenceServer(Func<TestServer.Request, (int, string)> answer)
        {
            var server = new TestServer { Answer = answer };
            UrlPathVariable.mainUrl = server.Url + "/";
            return server;
        }

        /// <summary>
        /// Builds a check answer body. The key it names can differ from the one asked for, and the
        /// first test uses this to make a mismatch.
        /// </summary>
        private static string Check(string key, bool active) => JsonSerializer.Serialize(new LicenceCheck { ProductKey = key, Active = active });

        [Fact]
        public void RefusedOrUnreachableServerIsNotLicensed()
        {
            // Three refusals in turn, each of which must give false: an inactive licence, a 403
            // with an error body, and an active licence for a different product key.
            using (LicenceServer(a => (200, Check(ProductKeys.Formwork, false))))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));
            using (LicenceServer(a => (403, "{\"message\":\"no licence\"}")))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));
            using (LicenceServer(a => (200, Check(ProductKeys.PileRebar, true))))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));

            // No server is started on this port, so the address is unreachable, and IsActive must
            // still return false.
            UrlPathVariable.mainUrl = $"http://127.0.0.1:{TestServer.FreePort()}/";
            Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));

            using (var server = LicenceServer(a => (200, Check(ProductKeys.Formwork, true))))
            {
                Assert.True(LicenseGate.IsActive(ProductKeys.Formwork));
                // Single also proves that exactly one request was made: a GET with the key in the
                // path and no body.
                var request = server.Seen.Single();
                Assert.Equal(("GET /api/licences/FORMWORK/check", ""), (request.Line, request.Body));
            }
        }

        [Fact]
        public void ExpiredTokenIsRefreshedAndTheCheckGranted()
        {
            // The stored tokens and the identity URL are saved here and restored and saved again
            // in finally, because Settings.Default persists beyond the test.
            var (token, refreshtoken, identityUrl) = (Settings.Default.token, Settings.Default.refreshtoken, UrlPathVariable.identityUrl);
            (Settings.Default.token, Settings.Default.refreshtoken) = ("access-1", "r.e.f");
            // Only the token endpoint returns access-2, and only a Bearer access-2 header gets the
            // check granted; everything else gets 401. The first check with access-1 is therefore
            // refused, the client refreshes, and it retries once, as the three recorded paths show
            // in order.
            using var server = LicenceServer(a => a.Path == "/oauth2/token" ? (200, "{\"access_token\":\"access-2\"}")
                : a.Headers["Authorization"] == "Bearer access-2" ? (200, Check(ProductKeys.Formwork, true)) : (401, ""));
            UrlPathVariable.identityUrl = server.Url;
            try
            {
                Assert.True(LicenseGate.IsActive(ProductKeys.Formwork));
                Assert.Equal(new[] { "/api/licences/FORMWORK/check", "/oauth2/token", "/api/licences/FORMWORK/check" }, server.Seen.Select(r => r.Path));
            }
            finally
            {
                (Settings.Default.token, Settings.Default.refreshtoken, UrlPathVariable.identityUrl) = (token, refreshtoken, identityUrl);
                Settings.Default.Save();
            }
        }

        [Fact]
        public void MixedSelectionChoicesGiveWhatTheCallersActOn()
        {
            var piles = MixedSelection.ForParts("Foundation rebar", "", ProductKeys.PileRebar, "Piles", false, new List<string> { "Pile:D600", "Pile:D600" });
            var columns = MixedSelection.ForElements("Column rebar", ProductKeys.AdvancedColumnRebar, "columns", 2, new List<string> { "Polygon 400", "Hollow 600" });

            // With every check refused, piles keep Cancel and Rest as chosen but turn Unlock into
            // Cancel. Columns turn even Rest into Cancel, so the two factory calls build
            // selections that treat Rest differently.
            using (LicenceServer(a => (403, "")))
            {
                Assert.Equal(MixedChoice.Cancel, piles.Decide(MixedChoice.Cancel));
                Assert.Equal(MixedChoice.Rest, piles.Decide(MixedChoice.Rest));
                Assert.Equal(MixedChoice.Cancel, piles.Decide(MixedChoice.Unlock));
                Assert.Equal(MixedChoice.Cancel, columns.Decide(MixedChoice.Rest));
            }

            // Unlock is kept only when the server grants the selection's own product key.
            using (LicenceServer(a => (200, Check(ProductKeys.PileRebar, true))))
                Assert.Equal(MixedChoice.Unlock, piles.Decide(MixedChoice.Unlock));

            using (var server = LicenceServer(a => (200, Check(ProductKeys.AdvancedColumnRebar, true))))
            {
                Assert.Equal(MixedChoice.Unlock, columns.Decide(MixedChoice.Unlock));
                Assert.Equal("GET /api/licences/ADV_COLUMN_REBAR/check", server.Seen.Single().Line);
            }
        }

        [Fact]
        public async Task QuoteRequestCarriesTheChosenPlansAndCode()
        {
            // The yearly plan asks for quantity 5 against a Max of 3 and is sent as 3. The pile
            // plan sets no Quantity and is sent as 1, as the expected body shows.
            var yearly = new CheckoutPlanViewModel(new Plan { Id = "formwork-year", Quantity = new QuantityRange { Min = 1, Max = 3 } }, null) { Selected = true, Quantity = 5 };
            var pile = new CheckoutPlanViewModel(new Plan { Id = "pile-month" }, null) { Selected = true };
            var request = new QuoteRequest { Items = new[] { yearly, pile }.Where(a => a.Selected).Select(a => a.ToItem()).ToList(), Code = "SPRING" };

            using var server = LicenceServer(a => (200, JsonSerializer.Serialize(new Quote { TotalCents = 1200, CodeStatus = Quote.CodeApplied })));
            var response = await LicensingService.QuoteAsync(request);

            Assert.True(response.success);
            Assert.Equal(1200, response.result.TotalCents);
            var sent = server.Seen.Single();
            // The expected body fixes the camelCase names, the item order and the code field, so a
            // change in serializer options or in ToItem shows up here.
            Assert.Equal(("POST /api/quote", "{\"items\":[{\"planId\":\"formwork-year\",\"quantity\":3},{\"planId\":\"pile-month\",\"quantity\":1}],\"code\":\"SPRING\"}"), (sent.Line, sent.Body));
        }
    }
}
