/*
 * Carries an error report to be posted: a description plus the name, number and build of the Revit
 * version it came from, all kept as plain strings.
 */
namespace TaldaTix.Models.RevitError
{
    public class RevitErrorPostModel
    {
        private string _description;
        private string _revitVersionName;
        private string _revitVersionNumber;
        private string _revitVersionBuild;

        public string Description { get => _description; set { _description = value; } }
        public string RevitVersionName { get => _revitVersionName; set { _revitVersionName = value; } }
        public string RevitVersionNumber { get => _revitVersionNumber; set { _revitVersionNumber = value; } }
        public string RevitVersionBuild { get => _revitVersionBuild; set { _revitVersionBuild = value; } }

        /// <summary>
        /// This is the only constructor, so all four values must be supplied at creation; each one
        /// is stored as given, null or empty included, with no checks.
        /// </summary>
        public RevitErrorPostModel(string description, string revitVersionName, string revitVersionNumber, string revitVersionBuild)
        {
            Description = description;
            RevitVersionName = revitVersionName;
            RevitVersionNumber = revitVersionNumber;
            RevitVersionBuild = revitVersionBuild;
        }
    }
}
