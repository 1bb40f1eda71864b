/*
 * Builds preview polylines for the rebar that a caller's generator creates, without leaving that
 * rebar in the model. Capture records the ids of rebar already present, then runs the generator in
 * a transaction whose warnings are swallowed. It regenerates and passes each new rebar to the
 * private overload, which tessellates every existing bar position into a point list. The rollback
 * sits in a finally block, so the generated rebar is discarded even when generation throws, and
 * only the collected points are returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.WarningSwallower;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.RebarPreview
{
    // Generate the rebar set in a throw-away transaction, collect one polyline per existing bar
    // position, roll back.
    public static class RebarPreviewCapture
    {
        public static List<PreviewBar> Capture(Document doc, System.Action generate)
        {
            // This snapshot is taken before the transaction starts, so the loop below skips
            // pre-existing rebar and captures only the bars created by generate.
            HashSet<ElementId> existing = new HashSet<ElementId>(
                new FilteredElementCollector(doc).OfClass(typeof(Autodesk.Revit.DB.Structure.Rebar)).ToElementIds());

            List<PreviewBar> result = new List<PreviewBar>();

            using (Transaction txn = new Transaction(doc, "RebarPreviewBuild"))
            {
                FailureHandlingOptions failOpts = txn.GetFailureHandlingOptions();
                failOpts.SetFailuresPreprocessor(new WarningSwallower());
                failOpts.SetClearAfterRollback(true);
                txn.SetFailureHandlingOptions(failOpts);
                txn.Start();
                try
                {
                    generate();
                    // Regenerating first brings the new bars' geometry up to date before it is
                    // read.
                    doc.Regenerate();

                    foreach (Autodesk.Revit.DB.Structure.Rebar bar in new FilteredElementCollector(doc)
                                 .OfClass(typeof(Autodesk.Revit.DB.Structure.Rebar))
                                 .Cast<Autodesk.Revit.DB.Structure.Rebar>()
                                 .Where(r => !existing.Contains(r.Id)))
                    {
                        Capture(doc, bar, result);
                    }
                }
                finally
                {
                    txn.RollBack();
                }
            }
            return result;
        }

        private static void Capture(Document doc, Autodesk.Revit.DB.Structure.Rebar bar, List<PreviewBar> sink)
        {
            RebarBarType type = doc.GetElement(bar.GetTypeId()) as RebarBarType;
            // A missing bar type gives a diameter of 0 rather than an error.
            double diameter = type != null ? RebarTypeUtils.GetNominalDiameter(type) : 0;
            // A parameter value of 1 selects MainSquare; any other value, or a missing parameter
            // (null), falls back to MainRound.
            PreviewBarKind kind = bar.get_Parameter(BuiltInParameter.REBAR_ELEM_ROUND_OR_SQUARE)?.AsInteger() == 1
                ? PreviewBarKind.MainSquare
                : PreviewBarKind.MainRound;

            for (int i = 0; i < bar.NumberOfBarPositions; i++)
            {
                // Positions that do not exist are skipped, so a bar can yield fewer polylines than
                // NumberOfBarPositions.
                if (!bar.DoesBarExistAtPosition(i))
                    continue;

                IList<Curve> curves = bar.GetTransformedCenterlineCurves(false, false, false,
                    MultiplanarOption.IncludeOnlyPlanarCurves, i);

                List<XYZ> points = new List<XYZ>();
                foreach (Curve curve in curves)
                {
                    // For example, two segments of 3 and 4 points give 3 + 3 = 6 points, with the
                    // shared joint kept once.
                    IList<XYZ> tessellated = curve.Tessellate();
                    // de-dup the shared joint between consecutive segments
                    points.AddRange(points.Any() ? tessellated.Skip(1) : tessellated);
                }

                // A position that tessellates to fewer than two points is dropped.
                if (points.Count > 1)
                {
                    sink.Add(new PreviewBar { Kind = kind, Points = points, Diameter = diameter });
                }
            }
        }
    }
}
