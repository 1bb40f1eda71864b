// Stand-in for Revit's API (the wall class, as the rebar tools ask whether a host is a wall). The walls'
// own stand-in brings their constructor and creation; this piece only declares the class.
namespace Autodesk.Revit.DB
{
    public partial class Wall : HostObject
    {
        private Wall() : base(null) { }
    }
}
