// Stand-in for Autodesk Revit's API (dockable panes): a pane is a record of whether it is shown;
// nothing is drawn.
namespace Autodesk.Revit.UI
{
    public partial class DockablePane
    {
        internal DockablePane(DockablePaneId id) { Id = id; }

        public DockablePaneId Id { get; }

        public bool IsShown() => shown;

        public void Show() => shown = true;

        public void Hide() => shown = false;

        private bool shown;
    }

    public partial class UIApplication
    {
        private readonly Dictionary<DockablePaneId, DockablePane> panes = new Dictionary<DockablePaneId, DockablePane>();

        public DockablePane GetDockablePane(DockablePaneId id)
        {
            if (!panes.TryGetValue(id, out DockablePane pane)) panes[id] = pane = new DockablePane(id);
            return pane;
        }
    }
}
