using System.Collections.Generic;
using System.Windows;

namespace TaldaTix.Tools.FramingRebar.Model
{
    /// <summary>
    /// One beam section as the canvases draw it, in mm: x from the left of the outline, y down from its top.
    /// </summary>
    public class BeamCanvasSection
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public int Count { get; set; }
        public double WidthMm { get; set; }
        public double HeightMm { get; set; }
        public double CoverTopMm { get; set; }
        public double CoverBottomMm { get; set; }
        public double CoverSideMm { get; set; }
        public double WebLeftMm { get; set; }
        public double WebRightMm { get; set; }
        public bool IsFlanged { get; set; }
        public List<Point> Outline { get; set; } = new List<Point>();

        public override string ToString()
        {
            return Count > 1 ? $"{Label} ×{Count}" : Label;
        }
    }
}
