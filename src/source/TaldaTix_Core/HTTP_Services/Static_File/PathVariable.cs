/*
 * Gives query keys, header names and values, and relative API routes, each as a method returning a
 * literal.
 */
namespace TaldaTix.HTTP_Services.Static_File
{
    public class PathVariable
    {
        /// <summary>
        /// code and redirect_uri are the parameter names that OAuth 2.0 uses.
        /// </summary>
        public static string Code() => "code";
        public static string RedirectUri() => "redirect_uri";

        public static string HeaderNameApplication() => "Content-Type";
        public static string HeaderNameApplicationValue() => "application/json";
        public static string HeaderNameApplicationValueWithFile() => "multipart/form-data";

        public static string HeaderNameAuthorization() => "Authorization";
        /// <summary>
        /// Keeps its trailing space, so a token appended directly forms "Bearer &lt;token&gt;".
        /// </summary>
        public static string HeaderNameAuthorizationValue() => "Bearer ";

        public static string GetAuthorizationUrl() => "api/google-login/authorization-url";
        public static string LoginWithGoogle() => "api/google-login/oauth";
        public static string LoginWithFacebook() => "api/facebook-login/oauth";

        public static string UploadImage() => "api/image/upload";
        public static string ProjectApiUrl() => "api/project/";

        public static string ModelManagementApiUrl() => "api/modelmanagement/";
        /// <summary>
        /// Builds on ModelManagementApiUrl, e.g. "42" gives "api/modelmanagement/42/users/".
        /// </summary>
        public static string ModelManagementUsers(string modelId) => ModelManagementApiUrl() + modelId + "/users/";
    }
}
