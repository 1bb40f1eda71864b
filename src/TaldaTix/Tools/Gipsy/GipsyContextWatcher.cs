using Autodesk.Revit.UI;

namespace TaldaTix.Tools.Gipsy
{
    // Watches the Revit session for Gipsy: when Revit closes, Gipsy goes with it - an orphaned process
    // would keep serving with a token Revit no longer knows.
    internal static class GipsyContextWatcher
    {
        private static bool _started;

        public static void Start(UIControlledApplication application)
        {
            if (_started) return;
            _started = true;
            application.ApplicationClosing += (s, e) => GipsyServer.Stop();
        }
    }
}
