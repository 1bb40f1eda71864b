using System;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Licensing;

namespace TaldaTix.HTTPServices.Licensing
{
    /// <summary>
    /// The licensing server: what is on sale, what it costs, the order, and what the
    /// signed-in user holds. Each answer comes back in an HttpResponseModel; a server that
    /// cannot be reached gives success false and no status code.
    /// </summary>
    public static class LicensingService
    {
        /// <summary>
        /// The products and plans on sale; a promotion code can unlock plans of its own.
        /// </summary>
        public static Task<HttpResponseModel<Catalog>> CatalogAsync(string code)
        {
            var request = new RestRequest("api/catalog", Method.Get);
            if (!string.IsNullOrWhiteSpace(code))
                request.AddQueryParameter("code", code);

            return SendAsync<Catalog>(request);
        }

        /// <summary>
        /// Prices a cart without buying it.
        /// </summary>
        public static Task<HttpResponseModel<Quote>> QuoteAsync(QuoteRequest quoteRequest)
        {
            var request = new RestRequest("api/quote", Method.Post);
            request.AddJsonBody(JsonSerializer.Serialize(quoteRequest));

            return SendAsync<Quote>(request);
        }

        /// <summary>
        /// Turns a cart into an order; the answer holds the page where it is paid.
        /// </summary>
        public static Task<HttpResponseModel<CreatedOrder>> CreateOrderAsync(QuoteRequest quoteRequest)
        {
            var request = new RestRequest("api/orders", Method.Post);
            request.AddJsonBody(JsonSerializer.Serialize(quoteRequest));

            return SendAsync<CreatedOrder>(request);
        }

        /// <summary>
        /// Whether the signed-in user may use one product now.
        /// </summary>
        public static Task<HttpResponseModel<LicenceCheck>> CheckAsync(string productKey)
        {
            var request = new RestRequest($"api/licences/{Uri.EscapeDataString(productKey)}/check", Method.Get);

            return SendAsync<LicenceCheck>(request);
        }

        /// <summary>
        /// Every licence and subscription the signed-in user holds.
        /// </summary>
        public static Task<HttpResponseModel<MyLicences>> MyLicencesAsync()
        {
            var request = new RestRequest("api/licences/me", Method.Get);

            return SendAsync<MyLicences>(request);
        }

        /// <summary>
        /// Starts the free trial of a product; the server says whether one is left.
        /// </summary>
        public static Task<HttpResponseModel<LicenceCheck>> StartTrialAsync(string productKey)
        {
            var request = new RestRequest("api/trials", Method.Post);
            request.AddJsonBody(JsonSerializer.Serialize(new TrialRequest { ProductKey = productKey }));

            return SendAsync<LicenceCheck>(request);
        }

        private static async Task<HttpResponseModel<T>> SendAsync<T>(RestRequest request)
        {
            var responseModel = new HttpResponseModel<T>();

            var response = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

            responseModel.statusCode = response.StatusCode;
            if (response.ErrorException != null)
            {
                responseModel.message = response.ErrorException.Message;
                return responseModel;
            }

            try
            {
                if (response.IsSuccessful)
                {
                    responseModel.result = JsonSerializer.Deserialize<T>(response.Content);
                    responseModel.success = responseModel.result != null;
                }
                else if (!string.IsNullOrEmpty(response.Content))
                {
                    /// The server says why in { message } or { error }.
                    using var body = JsonDocument.Parse(response.Content);
                    if (body.RootElement.ValueKind == JsonValueKind.Object)
                        responseModel.message = (body.RootElement.TryGetProperty("message", out var message) ? message
                            : body.RootElement.TryGetProperty("error", out var error) ? error : default).ToString();
                }
            }
            catch (JsonException ex)
            {
                responseModel.success = false;
                responseModel.result = default;
                responseModel.message = ex.Message;
            }

            return responseModel;
        }
    }
}
