using TaldaTix.Controls;
using TaldaTix.HTTP_Services.Model_Management;

namespace TaldaTix.HTTP_Services.Extensions
{
    public static class HttpResponseExtension
    {
        /// <summary>
        /// Whether the server answered with success. When it did not, the reason is shown unless
        /// <paramref name="showDialog"/> is false; <paramref name="checkShowList"/> false keeps the
        /// server's own refusal quiet and shows only a failed connection.
        /// </summary>
        public static bool CheckConnect<T>(this HttpResponseModel<T> response, bool showDialog = true, bool checkShowList = true)
        {
            if (response == null) return false;
            if (response.success) return true;
            bool connected = response.statusCode != 0;
            if (showDialog && (!connected || checkShowList))
            {
                BsDialog.Error(string.IsNullOrEmpty(response.message) ? response.statusCode.ToString() : response.message);
            }
            return false;
        }
    }
}
