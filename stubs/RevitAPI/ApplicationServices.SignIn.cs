// Stand-in for Revit's API (the Autodesk account sign-in of the host): a sign-in service is not
// rebuilt, so no one is ever signed in here.
namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>
        /// Always false in this stub; Revit reports whether a user is actually signed in.
        /// </summary>
        public static bool IsLoggedIn => false;

        public string LoginUserId => string.Empty;
    }
}
