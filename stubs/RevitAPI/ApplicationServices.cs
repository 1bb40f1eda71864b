// Stand-in for Autodesk Revit's API (Autodesk.Revit.ApplicationServices): the host's application object.
namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public string VersionName { get; set; } = "Autodesk Revit 2025";
        /// <summary>
        /// Fixed and settable in this stub; Revit's read-only property reports the running version.
        /// </summary>
        public string VersionNumber { get; set; } = "2025";
        public string VersionBuild { get; set; } = "25.0.0.0";
        public string Username { get; set; } = Environment.UserName;
        public string FamilyTemplatePath { get; set; } = string.Empty;
        public string SharedParametersFilename { get; set; } = string.Empty;
    }

    public partial class ControlledApplication
    {
        public string VersionName { get; set; } = "Autodesk Revit 2025";
        public string VersionNumber { get; set; } = "2025";
        public string VersionBuild { get; set; } = "25.0.0.0";
    }
}
