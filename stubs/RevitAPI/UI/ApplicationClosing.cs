// Stand-in for Autodesk Revit's API (the application's closing event): Revit raises it as it closes.
namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        /// <summary>Revit raises it as it closes; the stand-in has no closing of its own.</summary>
        public event EventHandler<Events.ApplicationClosingEventArgs> ApplicationClosing;
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class ApplicationClosingEventArgs : EventArgs { }
}
