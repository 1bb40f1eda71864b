// Stand-in for Revit's API (family instances, direct shapes and 3-D views): records holding what
// Revit would report for them.
namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance : Element
    {
        public FamilyInstance(Document document) : base(document) { }

        public XYZ HandOrientation { get; set; } = XYZ.BasisX;

        public XYZ FacingOrientation { get; set; } = XYZ.BasisY;
    }

    public partial class DirectShape : Element
    {
        public DirectShape(Document document) : base(document) { }
    }

    public partial class View3D : View
    {
        public View3D(Document document) : base(document, ViewType.ThreeD) { }
    }
}
