// Stand-in for Revit's API (floors, floor types and openings): Floor.Create adds a floor that keeps its
// profile loops, with the thickness of its type's layers and the box of its profile down by that thickness
// from its level; NewOpening adds an opening in its host that keeps its boundary curves.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public partial class FloorType : ElementType
    {
        public FloorType(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Floors); }
    }

    public partial class Floor : HostObject
    {
        public Floor(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Floors); }

        public FloorType FloorType => Document?.GetElement(TypeId) as FloorType;

        /// <summary>Stand-in only: the loops the floor was sketched with.</summary>
        public IList<CurveLoop> Profile { get; private set; } = new List<CurveLoop>();

        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId)
        {
            document.AssertModifiable();
            if (document.GetElement(floorTypeId) is not DB.FloorType type || document.GetElement(levelId) is not Level level)
                throw new Exceptions.ArgumentException("The floor type or the level is not valid.");
            if (profile.Count == 0 || profile.Any(l => l.IsOpen()))
                throw new Exceptions.ArgumentException("The profile must be closed loops.");
            Floor floor = new Floor(document) { TypeId = floorTypeId, LevelId = levelId, Profile = profile.Select(CurveLoop.CreateViaCopy).ToList() };
            floor.AddParameter("Height Offset From Level", StorageType.Double, 0.0, BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
            double thickness = type.GetCompoundStructure()?.GetWidth() ?? 0;
            floor.AddParameter("Default Thickness", StorageType.Double, thickness, BuiltInParameter.FLOOR_ATTR_DEFAULT_THICKNESS_PARAM);
            IList<XYZ> points = profile.SelectMany(l => l).SelectMany(c => c.Tessellate()).ToList();
            floor.BoundingBox = new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), level.Elevation - thickness),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), level.Elevation)
            };
            return floor;
        }
    }

    public partial class Opening : Element
    {
        public Opening(Document document) : base(document) { }

        public Element Host { get; internal set; }

        public CurveArray BoundaryCurves { get; internal set; }
    }

    public partial class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> items = new List<Curve>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public void Append(Curve curve) => items.Add(curve);

        public IEnumerator<Curve> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>An opening cut through the host by the closed profile.</summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool pbPerpendicularFace)
        {
            document.AssertModifiable();
            if (hostElement?.Document != document || profile.IsEmpty)
                throw new Exceptions.ArgumentException("The host or the profile is not valid.");
            return new Opening(document) { Host = hostElement, BoundaryCurves = profile };
        }
    }
}
