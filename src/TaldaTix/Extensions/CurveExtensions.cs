using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Extensions
{
    public static class CurveExtensions
    {
        /// <summary>
        /// Sắp xếp thành CurveLoop: puts the curves end to end into one loop, starting from the first and
        /// turning each curve that runs the other way; stops when no curve goes on from the loop's end or after maxStep steps.
        /// </summary>
        public static CurveLoop SapXepThanhCurveLoop(this List<Curve> curves, int maxStep)
        {
            CurveLoop curveLoop = new CurveLoop();
            List<Curve> rest = curves.ToList();
            if (!rest.Any()) return curveLoop;
            Curve current = rest[0];
            rest.RemoveAt(0);
            curveLoop.Append(current);
            for (int step = 0; step < maxStep && rest.Any(); step++)
            {
                XYZ end = current.GetEndPoint(1);
                Curve next = rest.FirstOrDefault(x => x.GetEndPoint(0).IsAlmostEqualTo(end) || x.GetEndPoint(1).IsAlmostEqualTo(end));
                if (next == null) break;
                rest.Remove(next);
                current = next.GetEndPoint(0).IsAlmostEqualTo(end) ? next : next.CreateReversed();
                curveLoop.Append(current);
            }
            return curveLoop;
        }
    }
}
