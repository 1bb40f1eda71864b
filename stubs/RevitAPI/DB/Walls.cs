// Stand-in for Revit's API (walls and wall types; geometry joins stand in SupportTools.cs): Wall.Create
// adds a wall along its curve.
namespace Autodesk.Revit.DB
{
    public partial class WallType : ElementType
    {
        public WallType(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Walls); }
    }

    public partial class Wall : HostObject
    {
        internal readonly bool[] JoinAllowed = { true, true };

        public Wall(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Walls); }

        /// <summary>A wall of the type on the level along the curve, from the level raised by the offset up by the height.</summary>
        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            document.AssertModifiable();
            if (document.GetElement(wallTypeId) is not DB.WallType || document.GetElement(levelId) is not Level level)
                throw new Exceptions.ArgumentException("The wall type or the level is not valid.");
            if (height <= 0) throw new Exceptions.ArgumentException("The height must be positive.");
            // Unlike Revit's Wall.Create, this stub ignores the flip argument, and the box it sets
            // below spans only the curve's tessellated points, so it has no thickness across the
            // wall.
            Wall wall = new Wall(document) { TypeId = wallTypeId, LevelId = levelId, Location = new LocationCurve(curve) };
            wall.AddParameter("Unconnected Height", StorageType.Double, height);
            wall.AddParameter("Base Offset", StorageType.Double, offset, BuiltInParameter.WALL_BASE_OFFSET);
            wall.AddParameter("Structural", StorageType.Integer, structural ? 1 : 0, BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
            IList<XYZ> points = curve.Tessellate();
            double bottom = level.Elevation + offset;
            wall.BoundingBox = new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), bottom),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), bottom + height)
            };
            return wall;
        }
    }

    public static partial class WallUtils
    {
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => wall.JoinAllowed[end];

        public static void AllowWallJoinAtEnd(Wall wall, int end)
        {
            wall.Document.AssertModifiable();
            wall.JoinAllowed[end] = true;
        }
    }
}
