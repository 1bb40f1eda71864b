using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    public static class GeometryBaseUtils
    {
        /// <summary>The normal of a face at the middle of its UV box.</summary>
        public static XYZ NormalOfFace(Face face)
        {
            BoundingBoxUV box = face.GetBoundingBox();
            UV center = new UV((box.Min.U + box.Max.U) / 2, (box.Min.V + box.Max.V) / 2);
            return face.ComputeNormal(center);
        }

        /// <summary>The vector from the first point to the second.</summary>
        public static XYZ GetVectorFrom2Points(XYZ p1, XYZ p2)
        {
            return p2 - p1;
        }

        /// <summary>The point's projection onto the plane.</summary>
        public static XYZ ProjectOnto(Plane plane, XYZ p)
        {
            double d = SignedDistanceTo(plane, p);
            return p - d * plane.Normal;
        }

        /// <summary>The distance from the plane to the point, positive on the side the normal points to.</summary>
        public static double SignedDistanceTo(Plane plane, XYZ p)
        {
            XYZ v = p - plane.Origin;
            return plane.Normal.DotProduct(v);
        }

        /// <summary>The midpoint of two points.</summary>
        public static XYZ trungDiem(XYZ p1, XYZ p2)
        {
            return (p1 + p2) / 2;
        }

        public static double AreaFrom3Points(XYZ p1, XYZ p2, XYZ p3)
        {
            return (p2 - p1).CrossProduct(p3 - p1).GetLength() / 2;
        }

        /// <summary>The average of the points.</summary>
        public static XYZ CenterPoint(List<XYZ> points)
        {
            XYZ sum = XYZ.Zero;
            foreach (XYZ p in points) sum = sum + p;
            return sum / points.Count;
        }

        /// <summary>
        /// The element's solids (with volume) at the detail level, family instances' geometry included.
        /// An element of a linked model (docLink) gets its solids moved into the host model by the link's transform.
        /// </summary>
        public static List<Solid> GetSolid(Document doc, Element element, ViewDetailLevel detailLevel = ViewDetailLevel.Fine, Document docLink = null, Transform transform = null)
        {
            List<Solid> solids = new List<Solid>();
            Options options = new Options { DetailLevel = detailLevel, ComputeReferences = true };
            GeometryElement geometryElement = element.get_Geometry(options);
            if (geometryElement == null) return solids;
            CollectSolids(geometryElement, solids);
            if (docLink != null && transform != null)
                solids = solids.Select(s => SolidUtils.CreateTransformed(s, transform)).ToList();
            return solids;
        }

        private static void CollectSolids(GeometryElement geometryElement, List<Solid> solids)
        {
            foreach (GeometryObject geometryObject in geometryElement)
            {
                if (geometryObject is Solid solid && solid.Volume > 0)
                    solids.Add(solid);
                else if (geometryObject is GeometryInstance instance)
                    CollectSolids(instance.GetInstanceGeometry(), solids);
            }
        }
    }
}
