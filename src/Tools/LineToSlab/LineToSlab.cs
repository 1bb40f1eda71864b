/*
 * Turns picked model curves into floors: PreExecute collects the curves, Execute asks for floor
 * type, level, offset and tolerance in a dialog, and CreateFloors chains the curves into closed
 * loops and makes one floor per loop in a single transaction. GetClosedLoops links curves end to
 * end, MeetCorners then trims or extends neighbouring lines to their common corner, and collinear
 * pieces are merged. The curves picked in PreExecute are kept in listCurve for Execute, so
 * PreExecute must run first.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.FloorPlaster;
using TaldaTix.Tools.WallPlaster;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.LineToSlab
{
    [Transaction(TransactionMode.Manual)]
    public class LineToSlab : RevitBaseCommand
    {
        private List<Curve> listCurve;

        public override IRevitBaseCommandResult PreExecute()
        {
            IList<Reference> references = uiDoc.Selection.PickObjects(ObjectType.Element, new LineSelectionFilter(), LanguageModel.Instance.ToolForm.FloorFromLineForm.Hint);
            // The selection filter lets only ModelCurve elements through, so the cast yields a
            // curve for each reference.
            listCurve = references.Select(x => (doc.GetElement(x) as ModelCurve).GeometryCurve).ToList();
            if (!listCurve.Any())
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            frmLineToSlab frm = new frmLineToSlab(new LineToSlabViewModel(doc));
            frm.ShowDialog();
            // A closed dialog, a missing floor type or a missing level all end the command without
            // changes.
            if (frm.DialogResult != true || frm.viewModel.SelectedFloorType == null || frm.viewModel.SelectedLevel == null)
            {
                return this.CancelResult();
            }
            return CreateFloors(listCurve, frm.viewModel.SelectedFloorType, frm.viewModel.SelectedLevel, frm.viewModel.OffsetFromBase, frm.viewModel.Tolerance);
        }

        /// <summary>
        /// A floor of the type on the level for each closed loop of the curves (ends met within the tolerance, mm),
        /// raised by the offset (mm); refused when the curves close no loop.
        /// </summary>
        public IRevitBaseCommandResult CreateFloors(List<Curve> curves, FloorType floorType, Level level, double offsetFromBase, double tolerance)
        {
            // The dialog gives the tolerance in mm, but the loop search compares distances in
            // feet.
            List<List<Curve>> loops = GetClosedLoops(curves, UnitBaseUtils.MmToFt(tolerance));
            if (!loops.Any())
            {
                // Checked before the transaction starts, so curves that close no loop leave the
                // model untouched.
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.INVALID_DATA);
            }
            t.Start(LanguageModel.Instance.ToolForm.FloorFromLineForm.Name);
            foreach (List<Curve> loop in loops)
            {
                Floor floor;
                try
                {
                    floor = FloorPlasterHandler.CreateFloorFromLoop(doc, loop, floorType, level.Id);
                }
                catch (Exception)
                {
                    // A loop the floor cannot be built from is skipped; the other loops are still
                    // created and committed, and the result is OK even if every loop failed.
                    continue;
                }
                Parameter offsetParam = floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                if (offsetParam != null && !offsetParam.IsReadOnly)
                    offsetParam.Set(UnitBaseUtils.MmToFt(offsetFromBase));
            }
            t.Commit();
            return this.OkResult();
        }

        /// <summary>
        /// The closed loops the curves make, going on from each curve's end to the nearest end within the tolerance (feet);
        /// the lines are met at their corners and collinear lines merged. Curves that close no loop are left out.
        /// </summary>
        public static List<List<Curve>> GetClosedLoops(List<Curve> curves, double tolerance)
        {
            List<List<Curve>> loops = new List<List<Curve>>();
            List<Curve> rest = curves.ToList();
            // Each pass removes rest[0] for good, closed or not, so the outer loop always ends.
            while (rest.Any())
            {
                List<Curve> chain = new List<Curve> { rest[0] };
                rest.RemoveAt(0);
                bool closed = false;
                while (!closed)
                {
                    XYZ end = chain[^1].GetEndPoint(1);
                    // A loop needs at least three curves; two curves never count as closed.
                    if (chain.Count > 2 && end.DistanceTo(chain[0].GetEndPoint(0)) <= tolerance)
                    {
                        closed = true;
                        break;
                    }
                    // Greedy step: the curve whose nearer end lies closest to the chain's current
                    // end, whichever end that is.
                    Curve next = rest.OrderBy(x => Math.Min(x.GetEndPoint(0).DistanceTo(end), x.GetEndPoint(1).DistanceTo(end))).FirstOrDefault();
                    if (next == null || Math.Min(next.GetEndPoint(0).DistanceTo(end), next.GetEndPoint(1).DistanceTo(end)) > tolerance)
                    {
                        break;
                    }
                    rest.Remove(next);
                    // When the curve's far end is the one touching, it is reversed so every chain
                    // runs start to end in one direction.
                    chain.Add(next.GetEndPoint(0).DistanceTo(end) <= next.GetEndPoint(1).DistanceTo(end) ? next : next.CreateReversed());
                }
                if (closed)
                {
                    loops.Add(WallPlasterGeometry.MergeCollinear(MeetCorners(chain, tolerance)));
                }
                else
                {
                    // Only the first curve of an open chain is dropped; the others go back to be
                    // tried from another start.
                    rest.AddRange(chain.Skip(1));
                }
            }
            return loops;
        }

        // Where the two lines, drawn on, cross in plan; half-way between their ends when they run side by side
        // or cross farther than the tolerance (feet) from both ends.
        private static XYZ Corner(Line before, Line line, double tolerance)
        {
            XYZ p = before.GetEndPoint(1), q = line.GetEndPoint(0);
            XYZ d0 = before.Direction, d1 = line.Direction;
            // The plan-view cross product of the two unit directions; near zero means the lines
            // are parallel and no corner exists.
            double cross = d0.X * d1.Y - d0.Y * d1.X;
            if (Math.Abs(cross) < 1e-6) return (p + q) / 2;
            // Solves p + s·d0 = q + t·d1 in XY. Example: p = (10,0), d0 = (1,0), q = (9.9,0.1), d1
            // = (0,1) gives s = -0.1 and corner (9.9,0), removing the overlap.
            double s = ((q.X - p.X) * d1.Y - (q.Y - p.Y) * d1.X) / cross;
            XYZ corner = new XYZ(p.X + d0.X * s, p.Y + d0.Y * s, (p.Z + q.Z) / 2);
            // A corner too far from both ends would distort the outline, so the midpoint of the
            // gap is used instead.
            return Math.Min(corner.DistanceTo(p), corner.DistanceTo(q)) > tolerance ? (p + q) / 2 : corner;
        }

        // Each line is redrawn between the corners it shares with the curves before and after it.
        private static List<Curve> MeetCorners(List<Curve> chain, double tolerance)
        {
            int count = chain.Count;
            List<XYZ> corners = new List<XYZ>();
            for (int i = 0; i < count; i++)
            {
                Curve before = chain[(i + count - 1) % count];
                Curve curve = chain[i];
                // corners[i] is where curve i starts; a non-line keeps its own start point, and a
                // line after a non-line starts where that curve ends.
                if (!(curve is Line)) corners.Add(curve.GetEndPoint(0));
                else if (!(before is Line)) corners.Add(before.GetEndPoint(1));
                else corners.Add(Corner((Line)before, (Line)curve, tolerance));
            }
            List<Curve> result = new List<Curve>();
            for (int i = 0; i < count; i++)
            {
                // Lines are rebuilt between consecutive corners, so each line ends exactly where
                // the next curve begins; arcs and other curves stay as they are.
                result.Add(chain[i] is Line ? Line.CreateBound(corners[i], corners[(i + 1) % count]) : chain[i]);
            }
            return result;
        }

        public class LineSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                return element is ModelCurve;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                // No sub-element reference passes; picking works on whole elements only.
                return false;
            }
        }
    }
}
