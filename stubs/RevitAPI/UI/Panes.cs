// Stand-in for Autodesk Revit's API (showing dockable panes and the application's closing event):
// a pane only records whether it is shown; nothing is drawn.
namespace Autodesk.Revit.UI
{
    public partial class DockablePane
    {
        private static readonly HashSet<DockablePaneId> shown = new HashSet<DockablePaneId>();

        public DockablePane(DockablePaneId id) { Id = id; }

        public DockablePaneId Id { get; }

        public void Show() { lock (shown) shown.Add(Id); }

        public void Hide() { lock (shown) shown.Remove(Id); }

        public bool IsShown() { lock (shown) return shown.Contains(Id); }
    }

    public partial class UIApplication
    {
        public DockablePane GetDockablePane(DockablePaneId id) => new DockablePane(id);
    }

    public partial class UIControlledApplication
    {
        public event EventHandler<Events.ApplicationClosingEventArgs> ApplicationClosing;

        /// <summary>Stand-in only: what Revit does as it closes.</summary>
        public void RaiseApplicationClosing() => ApplicationClosing?.Invoke(this, new Events.ApplicationClosingEventArgs());
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class ApplicationClosingEventArgs : EventArgs { }
}
