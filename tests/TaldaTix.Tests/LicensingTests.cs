using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Licensing;
using TaldaTix.Language;
using TaldaTix.Models.Licensing;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.Licensing.ViewModel;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// The licensing server here is a listener on 127.0.0.1 that each test starts.
    /// </summary>
    public class LicensingTests
    {
        // English, as Application.OnStartup loads it.
        public LicensingTests()
        {
            using var stream = typeof(LanguageModel).Assembly.GetManifestResourceStream(Env.EN_language_path);
            LanguageModel.Instance ??= JsonSerializer.Deserialize<LanguageModel>(stream);
        }

        private sealed class LicenceServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public List<string> Requests { get; } = new List<string>();

            public LicenceServer(Func<string, (int Status, string Body)> answer)
            {
                var port = FreePort();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                UrlPathVariable.mainUrl = $"http://127.0.0.1:{port}/";
                Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        using var reader = new StreamReader(context.Request.InputStream);
                        var request = $"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} {reader.ReadToEnd()}".Trim();
                        lock (Requests) Requests.Add(request);
                        var (status, body) = answer(request);
                        context.Response.StatusCode = status;
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.ContentType = "application/json";
                        await context.Response.OutputStream.WriteAsync(bytes);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => listener.Close();
        }

        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private static string Check(string key, bool active) => JsonSerializer.Serialize(new LicenceCheck { ProductKey = key, Active = active });

        [Fact]
        public void RefusedOrUnreachableServerIsNotLicensed()
        {
            using (new LicenceServer(a => (200, Check(ProductKeys.Formwork, false))))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));
            using (new LicenceServer(a => (403, "{\"message\":\"no licence\"}")))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));
            using (new LicenceServer(a => (200, Check(ProductKeys.PileRebar, true))))
                Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));

            UrlPathVariable.mainUrl = $"http://127.0.0.1:{FreePort()}/";
            Assert.False(LicenseGate.IsActive(ProductKeys.Formwork));

            using (var server = new LicenceServer(a => (200, Check(ProductKeys.Formwork, true))))
            {
                Assert.True(LicenseGate.IsActive(ProductKeys.Formwork));
                Assert.Equal("GET /api/licences/FORMWORK/check", server.Requests.Single());
            }
        }

        [Fact]
        public void MixedSelectionChoicesGiveWhatTheCallersActOn()
        {
            var piles = MixedSelection.ForParts("Foundation rebar", "", ProductKeys.PileRebar, "Piles", false, new List<string> { "Pile:D600", "Pile:D600" });
            var columns = MixedSelection.ForElements("Column rebar", "Advanced column rebar", "", "columns", 2, new List<string> { "Polygon 400", "Hollow 600" });

            using (new LicenceServer(a => (403, "")))
            {
                Assert.Equal(MixedChoice.Cancel, piles.Decide(MixedChoice.Cancel));
                Assert.Equal(MixedChoice.Rest, piles.Decide(MixedChoice.Rest));
                Assert.Equal(MixedChoice.Cancel, piles.Decide(MixedChoice.Unlock));
                Assert.Equal(MixedChoice.Cancel, columns.Decide(MixedChoice.Rest));
            }

            using (new LicenceServer(a => (200, Check(ProductKeys.PileRebar, true))))
                Assert.Equal(MixedChoice.Unlock, piles.Decide(MixedChoice.Unlock));
        }

        [Fact]
        public async Task QuoteRequestCarriesTheChosenPlansAndCode()
        {
            var yearly = new CheckoutPlanViewModel(new Plan { Id = "formwork-year", Quantity = new QuantityRange { Min = 1, Max = 3 } }, null) { Selected = true, Quantity = 5 };
            var pile = new CheckoutPlanViewModel(new Plan { Id = "pile-month" }, null) { Selected = true };
            var request = new QuoteRequest { Items = new[] { yearly, pile }.Where(a => a.Selected).Select(a => a.ToItem()).ToList(), Code = "SPRING" };

            using var server = new LicenceServer(a => (200, JsonSerializer.Serialize(new Quote { TotalCents = 1200, CodeStatus = Quote.CodeApplied })));
            var response = await LicensingService.QuoteAsync(request);

            Assert.True(response.success);
            Assert.Equal(1200, response.result.TotalCents);
            Assert.Equal("POST /api/quote {\"items\":[{\"planId\":\"formwork-year\",\"quantity\":3},{\"planId\":\"pile-month\",\"quantity\":1}],\"code\":\"SPRING\"}", server.Requests.Single());
        }
    }
}
