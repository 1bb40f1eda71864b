/*
 * Turns an element's bounding box into visible geometry in a Revit document, either as four model
 * lines around the box's bottom rectangle or as a semi-transparent solid direct shape filling the
 * whole box. Both methods read the box from get_BoundingBox with no view and build the same
 * footprint rectangle at Min.Z, and the solid variant then extrudes it by the box height. Both add
 * elements, so the caller needs an open transaction on the document.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    public static class BoundingBoxBaseUtils
    {
        public static void DrawBoundingBox(Document doc, Element ele)
        {
            BoundingBoxXYZ boundingBox = ele.get_BoundingBox(null);

            // Corners run counterclockwise seen from above at Min.Z, and the box Transform is not
            // applied here, so the lines sit at the stored coordinates.
            XYZ pt1 = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, boundingBox.Min.Z); // First corner
            XYZ pt2 = new XYZ(boundingBox.Max.X, boundingBox.Min.Y, boundingBox.Min.Z); // Second corner
            XYZ pt3 = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, boundingBox.Min.Z); // Third corner
            XYZ pt4 = new XYZ(boundingBox.Min.X, boundingBox.Max.Y, boundingBox.Min.Z); // Fourth corner

            // Create lines to form the box
            Line line1 = Line.CreateBound(pt1, pt2);
            Line line2 = Line.CreateBound(pt2, pt3);
            Line line3 = Line.CreateBound(pt3, pt4);
            Line line4 = Line.CreateBound(pt4, pt1);

            ModelLineBaseUtils.CreateModelLine(line1, doc);
            ModelLineBaseUtils.CreateModelLine(line2, doc);
            ModelLineBaseUtils.CreateModelLine(line3, doc);
            ModelLineBaseUtils.CreateModelLine(line4, doc);
        }
        public static void CreateBoundingBox(Document doc, Element ele)
        {
            ElementId Category_BoundingBox = new ElementId(BuiltInCategory.OST_BoundaryConditions);
            BoundingBoxXYZ boundingBox = ele.get_BoundingBox(null);

            // Create the 4 corner points of the bottom face
            XYZ pt1 = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, boundingBox.Min.Z);
            XYZ pt2 = new XYZ(boundingBox.Max.X, boundingBox.Min.Y, boundingBox.Min.Z);
            XYZ pt3 = new XYZ(boundingBox.Max.X, boundingBox.Max.Y, boundingBox.Min.Z);
            XYZ pt4 = new XYZ(boundingBox.Min.X, boundingBox.Max.Y, boundingBox.Min.Z);

            // Create lines to form the box footprint
            Line line1 = Line.CreateBound(pt1, pt2);
            Line line2 = Line.CreateBound(pt2, pt3);
            Line line3 = Line.CreateBound(pt3, pt4);
            Line line4 = Line.CreateBound(pt4, pt1);

            List<Curve> curveList = new List<Curve>();
            curveList.Add(line1);
            curveList.Add(line2);
            curveList.Add(line3);
            curveList.Add(line4);

            // Example: Min (0,0,0) and Max (2,3,4) give a 2 by 3 footprint at Z 0 extruded 4 along
            // BasisZ, which fills the box.
            double height = Math.Abs(boundingBox.Max.Z - boundingBox.Min.Z);
            CurveLoop curveLoop = CurveLoop.Create(curveList);
            List<CurveLoop> curveLoops = new List<CurveLoop>();
            curveLoops.Add(curveLoop);
            // Any exception from extrusion, element creation or colouring is caught and dropped,
            // so the method returns without a shape and gives the caller no signal.
            try
            {
                // The extrusion is built in box coordinates and then moved by the box Transform
                // into model space.
                Solid boxSolid = SolidUtils.CreateTransformed(
                GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, XYZ.BasisZ, height),
                boundingBox.Transform);
                DirectShape directShape = DirectShape.CreateElement(doc, Category_BoundingBox);


                directShape.SetShape(new GeometryObject[] { boxSolid });
                ElementColorBaseUtils.OverideColor(doc, directShape, transparency: 50);
            }
            catch (Exception)
            {

                
            }
           
        }
    }
}
