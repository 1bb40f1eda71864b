using System.Collections.Generic;
using Autodesk.Revit.DB;
using TaldaTix.Tools.FoundationRebar.Model;

namespace TaldaTix.Tools.FoundationRebar
{
    /// <summary>
    /// One buildable piece of a foundation: its solids plus the local axis frame it lives in.
    /// </summary>
    public class FoundationPart
    {
        public FoundationKind Kind { get; set; }

        /// <summary>Every solid of this part.</summary>
        public List<Solid> Solids { get; set; }

        public XYZ AxisX { get; set; }

        public XYZ AxisY { get; set; }

        public double Bottom { get; set; }

        public double Top { get; set; }

        public double MinU { get; set; }

        public double MaxU { get; set; }

        public double MinV { get; set; }

        public double MaxV { get; set; }

        /// <summary>Profile of the bottom face.</summary>
        public List<CurveLoop> BottomLoops { get; set; }

        /// <summary>Profile of the plateau face.</summary>
        public List<CurveLoop> PlateauLoops { get; set; }

        public double PlateauZ { get; set; }

        public double EdgeHeight { get; set; }

        public bool IsPrismatic { get; set; }

        public List<CurveLoop> SectionLoops { get; set; }

        public double CageBottom { get; set; }

        public double LengthX => MaxU - MinU;

        public double LengthY => MaxV - MinV;

        /// <summary>Vertical extent from Bottom to Top.</summary>
        public double Height => Top - Bottom;

        /// <summary>World point at local (u, v, z).</summary>
        public XYZ At(double u, double v, double z) => AxisX * u + AxisY * v + XYZ.BasisZ * z;

        /// <summary>Project a world point into this part's local (u, v) plan space.</summary>
        public UV ToPlan(XYZ p) => new UV(p.DotProduct(AxisX), p.DotProduct(AxisY));
    }
}
