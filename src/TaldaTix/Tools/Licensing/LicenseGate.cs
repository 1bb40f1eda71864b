using System;
using System.Threading.Tasks;
using TaldaTix.HTTPServices.Licensing;
using TaldaTix.Models.Licensing;

namespace TaldaTix.Tools.Licensing
{
    /// <summary>
    /// Whether a licensed product may be used now. Only the licensing server says so:
    /// a server that refuses, fails or cannot be reached counts as not licensed.
    /// </summary>
    public static class LicenseGate
    {
        public static bool IsActive(string productKey) => Check(productKey)?.Active == true;

        /// <summary>
        /// The server's answer for the product, or null when there is none for it.
        /// </summary>
        public static LicenceCheck Check(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
                return null;

            try
            {
                var response = Task.Run(() => LicensingService.CheckAsync(productKey)).GetAwaiter().GetResult();
                if (!response.success || response.result?.ProductKey != productKey)
                    return null;

                return response.result;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
