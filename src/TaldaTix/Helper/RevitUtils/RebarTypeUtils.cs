using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>Bar types by diameter and the ways the rebar tools create their bars.</summary>
    public static class RebarTypeUtils
    {
        private const double DiameterTolerance = 1e-6;

        /// <summary>The bar diameters (mm) the rebar forms offer.</summary>
        public static readonly int[] StandardDiametersMm = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40 };

        /// <summary>The document's bar type of this diameter (mm); one is made when there is none.</summary>
        public static RebarBarType GetOrCreateBarType(Document doc, double diameterMm)
        {
            double diameter = UnitBaseUtils.MmToFt(diameterMm);
            RebarBarType barType = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>()
                .FirstOrDefault(a => Math.Abs(a.BarModelDiameter - diameter) < DiameterTolerance);
            if (barType != null) return barType;
            barType = RebarBarType.Create(doc);
            barType.Name = $"TaldaTix Ø{diameterMm:0.#}";
            barType.BarModelDiameter = diameter;
            barType.BarNominalDiameter = diameter;
            barType.StirrupTieBendDiameter = 2 * diameter;
            barType.StandardBendDiameter = 4 * diameter;
            return barType;
        }

        /// <summary>The nominal diameter of the bar type, in feet.</summary>
        public static double GetNominalDiameter(RebarBarType barType)
        {
            return barType.BarNominalDiameter;
        }

        /// <summary>A straight or bent standard bar without hooks, laid out along the normal.</summary>
        public static Rebar CreateStandardBarFromCurves(Document doc, RebarBarType barType, Element host, XYZ normal, IList<Curve> curves)
        {
            return Rebar.CreateFromCurves(doc, RebarStyle.Standard, barType, null, null, host, normal, curves,
                RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
        }

        /// <summary>A stirrup or tie without hooks, laid out along the normal.</summary>
        public static Rebar CreateStirrupFromCurves(Document doc, RebarBarType barType, Element host, XYZ normal, IList<Curve> curves)
        {
            return Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, barType, null, null, host, normal, curves,
                RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
        }

        /// <summary>One free-form rebar set with a bar on each loop; <paramref name="stirrup"/> gives it the stirrup/tie style.</summary>
        public static Rebar CreateFreeFormBars(Document doc, RebarBarType barType, Element host, IList<CurveLoop> loops, bool stirrup)
        {
            Rebar rebar = Rebar.CreateFreeForm(doc, barType, host, loops, out RebarFreeFormValidationResult error);
            if (rebar == null || error != RebarFreeFormValidationResult.Success)
                throw new InvalidOperationException($"Free-form rebar: {error}");
            rebar.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_STYLE)?.Set((int)(stirrup ? RebarStyle.StirrupTie : RebarStyle.Standard));
            return rebar;
        }

        /// <summary>Shows the bar unobscured and/or as a solid in the view (a solid only in 3-D views).</summary>
        public static void ApplyVisibility(Element element, View view, bool unobscured, bool solid)
        {
            if (!(element is Rebar rebar) || view == null) return;
            if (unobscured) rebar.SetUnobscuredInView(view, true);
            if (solid && view is View3D view3D) rebar.SetSolidInView(view3D, true);
        }
    }
}
