/*
 * Accumulates preview bars in one list: each Add call copies the supplied points with ToList into
 * a new PreviewBar and appends it, and Bars exposes that same mutable list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.MeshRebar {
    /// <summary>Mesh rebar preview collector.</summary>
    public class MeshPreviewRecorder {
        private readonly List<PreviewBar> bars = new List<PreviewBar>();
        public List<PreviewBar> Bars => bars;
        public void Add(PreviewBarKind kind, IEnumerable<XYZ> points, double diameter) {
            Bars.Add(new PreviewBar { Kind = kind, Points = points.ToList(), Diameter = diameter });
        }
    }
}
