/*
 * Calls the API's Google login endpoints. GetAuthorizationUrl fetches an authorization URL, and
 * Login sends back a code and redirect URI to get a TaldaTix token. Both methods follow one
 * pattern: network errors, non-200 replies, malformed JSON and other exceptions are reported
 * through message and statusCode on a default envelope, with success left false, instead of as a
 * null return.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Token;
using System;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTP_Services.LoginWithGoogle
{
    public class LoginWithGoogleService
    {
        /// <summary>
        /// Lấy URL ủy quyền từ server
        /// </summary>
        public static HttpResponseModel<string> GetAuthorizationUrl()
        {
            // Starts as a default envelope so every failure path below has an object to write
            // into; success stays false unless a parsed server reply replaces it.
            var result = new HttpResponseModel<string>();

            try
            {
                // Both error options are switched off, so errors are expected on the response's
                // ErrorException instead of being thrown; the check below relies on that.
                var client = new RestClient(new RestClientOptions(UrlPathVariable.mainUrl)
                {
                    ThrowOnAnyError = false,
                    FailOnDeserializationError = false
                });

                // The URL is requested with POST, no body and no authorization header.
                var request = new RestRequest(PathVariable.GetAuthorizationUrl(), Method.Post);
                request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
                // A 30-second cap keeps an unreachable API from blocking the caller indefinitely,
                // since the call runs synchronously.
                request.Timeout = TimeSpan.FromSeconds(30);

                RestResponse response = client.Execute(request);

                // Xử lý Timeout hoặc Lỗi kết nối mạng (Không có response thực sự)
                if (response.ErrorException != null)
                {
                    result.message = "Connection error. Please ensure the api is running. Detail" + response.ErrorException.Message;
                    // The status is copied from the failed response, and the method returns early,
                    // skipping the JSON parsing below.
                    result.statusCode = response.StatusCode;
                    return result;
                }

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        // On success the whole envelope, including success and the URL in result,
                        // comes from the server's JSON and replaces the default object.
                        result = JsonSerializer.Deserialize<HttpResponseModel<string>>(response.Content);
                    }
                    catch (JsonException jsonEx)
                    {
                        // When parsing fails, the assignment never happens, so the default
                        // envelope keeps success false and gains only this message; statusCode is
                        // still set after the branch.
                        result.message = "Invalid server response. Expected JSON but received: " + jsonEx.Message;
                    }
                }
                else
                {
                    // Xử lý các lỗi HTTP khác (401, 404, 500...)
                    result.message = $"API Connection Error: {response.StatusCode} - {response.StatusDescription}";
                }

                // Reached for both 200 and non-200 replies, so the caller sees the real HTTP
                // status in either case.
                result.statusCode = response.StatusCode;
            }
            catch (Exception ex)
            {
                result.message = "System Error: " + ex.Message;
                // Zero is not an HTTP status, so it marks a failure raised locally rather than a
                // reply from the server.
                result.statusCode = 0;
            }

            return result;
        }

        /// <summary>
        /// Gửi Code xuống Server để đổi lấy Token của hệ thống TaldaTix
        /// </summary>
        public static HttpResponseModel<TokenResponseModel> Login(string code, string redirectUri)
        {
            HttpResponseModel<TokenResponseModel> result = new HttpResponseModel<TokenResponseModel>();

            try
            {
                RestClient client = new RestClient(new RestClientOptions(UrlPathVariable.mainUrl)
                {
                    ThrowOnAnyError = false,
                    FailOnDeserializationError = false
                });

                // The code and redirect URI both go as query parameters on a GET, with no
                // authorization header.
                RestRequest request = new RestRequest(PathVariable.LoginWithGoogle(), Method.Get);
                request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
                request.AddQueryParameter(PathVariable.Code(), code);
                request.AddQueryParameter(PathVariable.RedirectUri(), redirectUri);
                request.Timeout = TimeSpan.FromSeconds(30);

                RestResponse response = client.Execute(request);

                if (response.ErrorException != null)
                {
                    result.message = "Connection error. Please ensure the api is running. Detail" + response.ErrorException.Message;
                    result.statusCode = response.StatusCode;
                    return result;
                }

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        // On 200 the token envelope comes wholly from the server; the error
                        // handling around it mirrors GetAuthorizationUrl.
                        result = JsonSerializer.Deserialize<HttpResponseModel<TokenResponseModel>>(response.Content);
                    }
                    catch (JsonException jsonEx)
                    {
                        result.message = "Invalid server response. Expected JSON but received: " + jsonEx.Message;
                    }
                }
                else
                {
                    // Xử lý các lỗi HTTP khác (401, 404, 500...)
                    result.message = $"API Connection Error: {response.StatusCode} - {response.StatusDescription}";
                }

                result.statusCode = response.StatusCode;
            }
            catch (Exception ex)
            {
                result.message = "System Error: " + ex.Message;
                result.statusCode = 0;
            }

            return result;
        }
    }
}
