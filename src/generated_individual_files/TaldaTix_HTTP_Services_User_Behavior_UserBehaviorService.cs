/*
 * Posts an arbitrary object as JSON to the UserBehavior create endpoint at the main URL,
 * authenticating with a bearer token read from application settings.
 */
using System;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.HTTP_Services.User_Behavior
{
    class UserBehaviorService
    {
        public static void sendData(Object data)
        {
            string token= Properties.Settings.Default.token;

            HTTPServices.Http.RestClient client = new HTTPServices.Http.RestClient(UrlPathVariable.mainUrl);
            var request = new HTTPServices.Http.RestRequest("api/UserBehavior/Create/", Method.Post);
            // The object is serialized into the request body as JSON, so any serializable shape is
            // accepted.
            request.AddJsonBody(data);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Authorization", "Bearer "+ token);
            
            var res = client.Execute(request);
        }
    }
}
