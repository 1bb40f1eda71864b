// Stand-in for Autodesk Revit's API (sketch planes and model curves, Autodesk.Revit.Creation.Document):
// creation adds the element to the document and returns it.
namespace Autodesk.Revit.DB
{
    public partial class SketchPlane : Element
    {
        private readonly Plane plane;

        private SketchPlane(Document document, Plane plane) : base(document) { this.plane = plane; }

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.AssertModifiable();
            return new SketchPlane(document, plane);
        }

        public Plane GetPlane() => plane;
    }

    public partial class ModelCurve : Element
    {
        internal ModelCurve(Document document, Curve curve, SketchPlane sketchPlane) : base(document)
        {
            GeometryCurve = curve;
            SketchPlane = sketchPlane;
            Category = document.GetCategory(BuiltInCategory.OST_Lines);
            Location = new LocationCurve(curve);
        }

        public Curve GeometryCurve { get; }

        public SketchPlane SketchPlane { get; }
    }

    public partial class ModelLine : ModelCurve
    {
        internal ModelLine(Document document, Curve curve, SketchPlane sketchPlane) : base(document, curve, sketchPlane) { }
    }

    public partial class ModelArc : ModelCurve
    {
        internal ModelArc(Document document, Curve curve, SketchPlane sketchPlane) : base(document, curve, sketchPlane) { }
    }

    public partial class Document
    {
        private Creation.Document create;

        public Creation.Document Create => create ??= new Creation.Document(this);
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        private readonly DB.Document document;

        internal Document(DB.Document document) { this.document = document; }

        /// <summary>A model line or arc on the sketch plane; the stand-in checks that the curve lies in the plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            document.AssertModifiable();
            Plane plane = sketchPlane.GetPlane();
            foreach (XYZ p in curve.Tessellate())
                if (Math.Abs(p.Subtract(plane.Origin).DotProduct(plane.Normal)) > 1e-6)
                    throw new Exceptions.ArgumentException("Curve must be in the plane.");
            // Any curve that is not an Arc becomes a ModelLine here, while Revit gives ellipses
            // and splines their own classes (ModelEllipse, ModelNurbSpline, ModelHermiteSpline).
            return curve is Arc ? new ModelArc(document, curve, sketchPlane) : new ModelLine(document, curve, sketchPlane);
        }
    }
}
