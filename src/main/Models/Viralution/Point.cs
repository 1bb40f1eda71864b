/*
 * A 3D point whose constructors round X, Y and Z to five decimal places, taking either three
 * doubles or a Revit XYZ.
 */
using Autodesk.Revit.DB;

namespace TaldaTix.Models.Viralution
{
    public class Point
    {
        private double x;
        private double y;
        private double z;

        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }
        public double Z { get => z; set => z = value; }

        /// <summary>
        /// This constructor and the property setters do not round, so only the two other
        /// constructors give rounded values.
        /// </summary>
        public Point() { }

        public Point(double x, double y, double z)
        {
            // Math.Round with no mode rounds midpoints to even; for example 1.2345678 becomes
            // 1.23457.
            this.X = System.Math.Round(x, 5);
            this.Y = System.Math.Round(y, 5);
            this.Z = System.Math.Round(z, 5);
        }

        public Point(XYZ point)
        {
            this.X = System.Math.Round(point.X, 5);
            this.Y = System.Math.Round(point.Y, 5);
            this.Z = System.Math.Round(point.Z, 5);
        }
    }
}
