// Stand-in for Autodesk Revit's API (the views placed on a sheet): read from the sheet's viewports.
namespace Autodesk.Revit.DB
{
    public partial class ViewSheet
    {
        public ISet<ElementId> GetAllPlacedViews()
            => new HashSet<ElementId>(Document.AllElements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.ViewId));
    }
}
