/*
 * Exchanges a Facebook authorization code for a token by sending it as a query parameter, without
 * an authorization header. On 200 the server's envelope replaces the default one. Otherwise the
 * caller gets an empty envelope with success false. In both cases the real HTTP status is copied
 * onto it.
 */
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Token;
using System.Net;
using System.Text.Json;

namespace TaldaTix.HTTP_Services.LoginWithFacebook
{
    public class LoginWithFacebookService
    {
        public static HttpResponseModel<TokenResponseModel> Login(string code)
        {
            HttpResponseModel<TokenResponseModel> result = new HttpResponseModel<TokenResponseModel>();

            var client = new RestClient(UrlPathVariable.mainUrl);

            var request = new RestRequest(PathVariable.LoginWithFacebook(), Method.Get);
            request.AddHeader(PathVariable.HeaderNameApplication(), PathVariable.HeaderNameApplicationValue());
            request.AddQueryParameter(PathVariable.Code(), code);

            RestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                result = JsonSerializer.Deserialize<HttpResponseModel<TokenResponseModel>>(response.Content);
            }
            result.statusCode = response.StatusCode;
            return result;
        }
    }
}
