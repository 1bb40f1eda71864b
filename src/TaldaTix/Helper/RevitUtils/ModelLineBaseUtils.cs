using System;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    public static class ModelLineBaseUtils
    {
        /// <summary>A model line (or arc) on a sketch plane through the curve: the arc's own plane, else the plane holding the line that is nearest to horizontal.</summary>
        public static ModelCurve CreateModelLine(Curve curve, Document doc)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ normal;
            if (curve is Arc arc)
            {
                normal = arc.Normal;
            }
            else
            {
                XYZ direction = (curve.GetEndPoint(1) - start).Normalize();
                normal = direction.CrossProduct(XYZ.BasisZ).CrossProduct(direction);
                if (normal.IsZeroLength()) normal = XYZ.BasisX;
            }
            SketchPlane sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(normal, start));
            return doc.Create.NewModelCurve(curve, sketchPlane);
        }
    }
}
