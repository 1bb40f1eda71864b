/*
 * Gives the relative API routes of the family library as methods that return string literals.
 */
namespace TaldaTix.HTTP_Services.Static_File
{
    public class API_Paths
    {
        public static string upload_family() => "revitplugin/upload_family";
        /// <summary>
        /// Ends in a slash, so an appended id forms its own segment, e.g.
        /// "revitplugin/get_all_families/" + "7".
        /// </summary>
        public static string get_all_families() => "revitplugin/get_all_families/";
        public static string get_my_favourite_families() => "revitplugin/get_my_favourite_families/";
        public static string download_family() => "revitplugin/download_family/";
        /// <summary>
        /// Unlike the others, this starts with a slash and has no revitplugin prefix, so it only
        /// forms a route once it is added onto another path.
        /// </summary>
        public static string download_family_file() => "/download_family_file";
        public static string get_families_without_preview() => "revitplugin/get_families_without_preview";
        /// <summary>
        /// The id is joined as it is, e.g. "12" gives "revitplugin/upload_family_files/12".
        /// </summary>
        public static string upload_family_files(string familyId) => "revitplugin/upload_family_files/" + familyId;
        public static string check_file_hash(string hash) => "revitplugin/check_file_hash/" + hash;
        public static string add_remove_my_favourite(string familyId) => "revitplugin/add_remove_my_favourite/" + familyId;
    }
}
