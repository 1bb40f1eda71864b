/*
 * Turns Revit curve loops into plan polygons offset by a cover distance. Each loop is classed as
 * an outer boundary or a hole by how many other loops contain it. The constructor fills three
 * lists, Loops, Polygons and IsHole, that share indexes. Across and Scan then answer extent and
 * scan-line queries on those polygons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace TaldaTix.Tools.FoundationRebar;

/// <summary>Plan-view polygons of a region, outer loops and holes, offset by a cover distance.</summary>
public class PlanRegion {
    public List<CurveLoop> Loops { get; } = [];
    public List<List<UV>> Polygons { get; } = [];
    public List<bool> IsHole { get; } = [];

    /// <summary>
    /// True when no outer polygon has at least three points, so holes alone still count as empty.
    /// </summary>
    public bool IsEmpty => !Polygons.Where((_, i) => !IsHole[i]).Any(p => p.Count > 2);

    /// <summary>A loop lying inside an odd number of other loops is a hole; outer loops shrink, holes grow.</summary>
    public PlanRegion(IEnumerable<CurveLoop> loops, double inset, Func<XYZ, UV> toPlan) {
        List<CurveLoop> raw = loops.ToList();
        List<List<UV>> projected = raw.Select(loop => Tessellate(loop, toPlan)).ToList();

        for (int i = 0; i < raw.Count; i++) {
            // Nesting is judged from this single first vertex, so every loop needs at least one
            // tessellated point.
            UV probe = projected[i][0];
            // Even-odd parity: a loop inside one other loop is a hole, and a loop inside two (an
            // island in a hole) is outer again.
            bool hole = Enumerable.Range(0, raw.Count).Count(j => j != i && PointInPolygon(projected[j], probe)) % 2 == 1;

            // Outer loops shrink and holes grow, keeping the cover away from both kinds of edge;
            // null means neither offset side worked.
            CurveLoop shrunk = Offset(raw[i], inset, shrink: !hole);
            // A failed loop is left out of all three lists together, so their indexes stay
            // aligned.
            if (shrunk is null) continue;

            Loops.Add(shrunk);
            Polygons.Add(Tessellate(shrunk, toPlan));
            IsHole.Add(hole);
        }
    }

    /// <summary>Loops that are not holes.</summary>
    public IEnumerable<CurveLoop> OuterLoops => Loops.Where((_, i) => !IsHole[i]);

    /// <summary>Extent of the outer polygons across the given bar direction.</summary>
    public (double Low, double High) Across(bool alongU) {
        IEnumerable<UV> points = Polygons.Where((_, i) => !IsHole[i]).SelectMany(p => p);
        // Bars along U are spread across V, and the reverse; with no outer points, Min throws on
        // the empty sequence.
        return alongU
            ? (points.Min(p => p.V), points.Max(p => p.V))
            : (points.Min(p => p.U), points.Max(p => p.U));
    }

    /// <summary>Intervals inside the region along a scan line at the given position.</summary>
    public List<(double Lower, double Upper)> Scan(double pos, bool alongU) {
        List<double> crossings = [];
        foreach (List<UV> poly in Polygons) {
            for (int i = 0; i < poly.Count; i++) {
                UV a = poly[i];
                UV b = poly[(i + 1) % poly.Count];
                double along1 = alongU ? a.V : a.U, along2 = alongU ? b.V : b.U;
                double depth1 = alongU ? a.U : a.V, depth2 = alongU ? b.U : b.V;
                // The strict comparison keeps along1 and along2 unequal, so the division below
                // never divides by zero.
                if (along1 > pos != along2 > pos) {
                    // Linear interpolation: for a=(0,0), b=(4,2), alongU and pos=1, the crossing
                    // is 0 + 1*4/2 = 2.
                    crossings.Add(depth1 + (pos - along1) * (depth2 - depth1) / (along2 - along1));
                }
            }
        }
        // Crossings from holes are sorted in with the outer ones, so pairing them leaves hole
        // spans as gaps; for example 0,2,5,8 gives (0,2) and (5,8).
        crossings.Sort();
        var intervals = new List<(double, double)>();
        for (int i = 0; i + 1 < crossings.Count; i += 2) intervals.Add((crossings[i], crossings[i + 1]));
        return intervals;
    }

    /// <summary>Offsets a loop inward (shrink) or outward, choosing the side by the resulting area.</summary>
    public static CurveLoop Offset(CurveLoop loop, double distance, bool shrink) {
        // Below this tolerance the same loop instance is returned unchanged.
        if (distance < 1e-9) return loop;

        double area = Math.Abs(LoopArea(loop));
        var candidates = new List<CurveLoop>();
        // Both signs are tried because which one shrinks depends on the loop's orientation; a side
        // that throws is simply dropped.
        foreach (double d in new[] { distance, -distance }) {
            try { candidates.Add(CurveLoop.CreateViaOffset(loop, d, XYZ.BasisZ)); }
            catch (Autodesk.Revit.Exceptions.ApplicationException) { }
            catch (System.ArgumentException) { }
        }
        // Shrink keeps the smallest loop smaller than the original, and grow keeps the largest
        // loop bigger; with no match the result is null.
        return shrink
            ? candidates.Where(c => Math.Abs(LoopArea(c)) < area).OrderBy(c => Math.Abs(LoopArea(c))).FirstOrDefault()
            : candidates.Where(c => Math.Abs(LoopArea(c)) > area).OrderByDescending(c => Math.Abs(LoopArea(c))).FirstOrDefault();
    }

    /// <summary>
    /// Shoelace formula on X and Y, positive for counterclockwise loops; the unit square
    /// (0,0),(1,0),(1,1),(0,1) gives 2/2 = 1.
    /// </summary>
    public static double LoopArea(CurveLoop loop) {
        var pts = Tessellate(loop, static p => new UV(p.X, p.Y));
        double sum = 0;
        for (int i = 0; i < pts.Count; i++) {
            UV p1 = pts[i], p2 = pts[(i + 1) % pts.Count];
            sum += p1.U * p2.V - p2.U * p1.V;
        }
        return sum / 2;
    }

    /// <summary>
    /// Each curve's last point equals the next curve's first, so it is dropped to avoid duplicate
    /// vertices.
    /// </summary>
    public static List<UV> Tessellate(CurveLoop loop, Func<XYZ, UV> toPlan)
        => loop.SelectMany(c => { var t = c.Tessellate(); return t.Take(t.Count - 1); }).Select(toPlan).ToList();

    /// <summary>
    /// Ray cast toward +U that flips the result at each edge crossed.
    /// </summary>
    private static bool PointInPolygon(List<UV> poly, UV p) {
        bool inside = false;
        for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++) {
            if ((poly[i].V > p.V) != (poly[j].V > p.V)
                && p.U < (poly[j].U - poly[i].U) * (p.V - poly[i].V) / (poly[j].V - poly[i].V) + poly[i].U) inside = !inside;
        }
        return inside;
    }
}
