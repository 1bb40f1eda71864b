/*
 * Generic envelope that the HTTP services deserialize server replies into, carrying a success
 * flag, a message, a typed result and the HTTP status for the caller to inspect.
 */
using System.Net;

namespace TaldaTix.HTTP_Services.Model_Management
{
    public class HttpResponseModel<T>
    {
        private bool _success;

        /// <summary>
        /// System.Text.Json matches property names case-sensitively by default, so these lowercase
        /// names must match the reply's JSON keys exactly.
        /// </summary>
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        private string _message;

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        private T _result;

        public T result
        {
            get { return _result; }
            set { _result = value; }
        }

        private HttpStatusCode _statusCode;

        public HttpStatusCode statusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }
    }
}
