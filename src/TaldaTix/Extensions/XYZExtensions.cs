using Autodesk.Revit.DB;

namespace TaldaTix.Extensions
{
    public static class XYZExtensions
    {
        /// <summary>The point moved by the distance along the direction (the direction need not be a unit vector).</summary>
        public static XYZ MoveTo(this XYZ point, XYZ direction, double distance)
        {
            return point + direction.Normalize() * distance;
        }
    }
}
