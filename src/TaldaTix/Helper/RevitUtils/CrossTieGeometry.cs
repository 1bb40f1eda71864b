/*
 * Computes a closed outline of Revit lines around a set of points at a fixed offset, working in a
 * 2D frame on the plane perpendicular to a given normal. Around projects the points relative to
 * the first one, sends exactly two points to the segment helper and any other count to the polygon
 * helper, then lifts the corners back to 3D and joins them in order, the last one back to the
 * first. A degenerate helper result of null is passed straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>
    /// Pure math utility for generating offset curves around a pair of XYZ points or a polygon of XYZ points.
    /// Toàn bộ tính toán 3D được đưa về mặt phẳng 2D (U,V) trước khi xử lí.
    /// </summary>
    public static class CrossTieGeometry
    {
        public static List<Curve> Around(IList<XYZ> points, double offset, XYZ normal)
        {
            // Build UV frame from normal
            XYZ uAxis = Math.Abs(normal.Z) > 0.9 ? XYZ.BasisX : XYZ.BasisZ;
            uAxis = (uAxis - normal * uAxis.DotProduct(normal)).Normalize();
            XYZ vAxis = normal.CrossProduct(uAxis).Normalize();

            // Lift to UV, offset, lift back
            XYZ origin = points[0];
            List<UV> uv = points.Select(p => p - origin)
                                .Select(p => new UV(p.DotProduct(uAxis), p.DotProduct(vAxis)))
                                .ToList();

            List<UV> offsetUV = uv.Count == 2 ? ToolForAround(uv[0], uv[1], offset) : ToolForAround(uv, offset);
            if (offsetUV == null) return null;

            List<XYZ> offsetPts = offsetUV.Select(p => origin + uAxis * p.U + vAxis * p.V).ToList();
            return Enumerable.Range(0, offsetPts.Count)
                             .Select(i => (Curve)Line.CreateBound(offsetPts[i], offsetPts[(i + 1) % offsetPts.Count]))
                             .ToList();
        }
        /// <summary>
        /// Example: a (0,0), b (10,0) and offset 1 give (-1,-1), (11,-1), (11,1), (-1,1). This
        /// rectangle extends past the segment by the offset at both ends and on both sides.
        /// </summary>
        private static List<UV> ToolForAround(UV a, UV b, double offset)
        {
            double dx = b.U - a.U, dy = b.V - a.V;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len < 1e-6) return null;

            UV d = new UV(dx / len, dy / len);
            UV left = new UV(-d.V, d.U);


            Func<UV, double, double, UV> Offset = (p, u, v) =>
                new UV(p.U + d.U * u + left.U * v, p.V + d.V * u + left.V * v);

            return new List<UV>
            {
                Offset(a, -offset, -offset),
                Offset(b,  offset, -offset),
                Offset(b,  offset,  offset),
                Offset(a, -offset,  offset),
            };
        }
        private static List<UV> ToolForAround(List<UV> poly, double offset)
        {
            double cx = poly.Average(p => p.U);
            double cy = poly.Average(p => p.V);

            // Sorting by angle about the centroid puts the vertices in counterclockwise order. The
            // per-edge normal below is the edge direction turned clockwise, so it points outward
            // and a positive offset grows the shape. A single point makes a zero-length edge,
            // which returns null.
            List<UV> ordered = poly.OrderBy(p => Math.Atan2(p.V - cy, p.U - cx)).ToList();
            int n = ordered.Count;

            var result = new List<(UV Point, UV Dir)>();
            for (int i = 0; i < n; i++)
            {
                UV a = ordered[i], b = ordered[(i + 1) % n];
                double ex = b.U - a.U, ey = b.V - a.V;
                double len = Math.Sqrt(ex * ex + ey * ey);
                if (len < 1e-6) return null;

                UV left = new UV(ey / len, -ex / len);
                result.Add((
                    new UV(a.U + left.U * offset, a.V + left.V * offset),
                    new UV(ex / len, ey / len)));
            }

            var offsetPts = new List<UV>();
            for (int i = 0; i < n; i++)
            {
                // Each new corner is where the shifted previous edge meets the shifted current
                // edge. For a unit square with offset 1, the corner at (0,0) becomes (-1,-1).
                // Parallel neighbours have no single meeting point, so the shifted start of the
                // current edge is used instead.
                var (p0, d0) = result[(i + n - 1) % n];
                var (p1, d1) = result[i];

                double cross = d0.U * d1.V - d0.V * d1.U;
                if (Math.Abs(cross) < 1e-9)
                {
                    offsetPts.Add(p1);
                    continue;
                }

                double dx = p1.U - p0.U, dy = p1.V - p0.V;
                double t = (dx * d1.V - dy * d1.U) / cross;
                offsetPts.Add(new UV(p0.U + d0.U * t, p0.V + d0.V * t));
            }
            return offsetPts;
        }
    }
}
