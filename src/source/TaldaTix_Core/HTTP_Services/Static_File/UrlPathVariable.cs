/*
 * Process-wide base addresses for the main and identity services and for the public Overpass,
 * Nominatim and OpenTopoData APIs. The fields are writable, so reassigning one redirects every
 * later request that reads it.
 */
namespace TaldaTix.HTTP_Services.Static_File
{
    public class UrlPathVariable
    {
        public static string localUrl = "https://localhost:7075";
        public static string globalUrl = "https://main-service.example";
        /// <summary>
        /// Static initializers run in declaration order, so globalUrl must stay above this line.
        /// Otherwise mainUrl would be copied while still null.
        /// </summary>
        public static string mainUrl = globalUrl;

        public static string identityLocalUrl = "https://localhost:5001";
        public static string identityGlobalUrl = "https://identity.main-service.example";
        public static string identityUrl = identityGlobalUrl;

        public static string identityClientId = "YOUR_IDENTITY_CLIENT_ID";

        public static string overpassUrl = "https://lz4.overpass-api.de/api/";
        public static string nominatimUrl = "https://nominatim.openstreetmap.org/";
        public static string openTopoDataUrl = "https://api.opentopodata.org/v1/";
    }
}
