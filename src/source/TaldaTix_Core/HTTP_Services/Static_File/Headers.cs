/*
 * Gives the name and value of an HTTP header and the names of image and data parts, each as a
 * method returning a literal.
 */
namespace TaldaTix.HTTP_Services.Static_File
{
    public class Headers
    {
        /// <summary>
        /// The header name; its value comes from Value_For_Project.
        /// </summary>
        public static string Key() => "api-key";
        public static string Value_For_Project() => "YOUR_API_KEY";

        public static string ThumbnailImage() => "thumbnail";
        public static string FamilyImage() => "family";
        public static string TackingImage() => "tracking";
        public static string GeometryImage() => "geometry";
        public static string InformationImage() => "information";
        public static string CreateModel() => "createModel";
        public static string FileHash() => "fileHash";
    }
}
