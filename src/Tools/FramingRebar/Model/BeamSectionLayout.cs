using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.FramingRebar.Model
{
    /// <summary>
    /// Where the bars of a beam section sit, in mm on the canvas section (x from the left of the outline,
    /// y down from its top): the rows inside the stirrup, the side bars on the web faces, the flange bars.
    /// The framing command places its bars by the same rules.
    /// </summary>
    public static class BeamSectionLayout
    {
        public class FlangeLayout
        {
            public List<SectionBar> Bars { get; set; } = new List<SectionBar>();
            public List<List<Point>> Ties { get; set; } = new List<List<Point>>();
        }

        /// <summary>From one layer of bars to the next: a bar and the clear gap (the bar, at least 25 mm).</summary>
        public static double RowPitchMm(double diameterMm)
        {
            return diameterMm + Math.Max(25, diameterMm);
        }

        public static double TopRowY(BeamCanvasSection section, double stirrupMm, double diameterMm, int layer)
        {
            return section.CoverTopMm + stirrupMm + diameterMm / 2 + layer * RowPitchMm(diameterMm);
        }

        public static double BottomRowY(BeamCanvasSection section, double stirrupMm, double diameterMm, int layer)
        {
            return section.HeightMm - section.CoverBottomMm - stirrupMm - diameterMm / 2 - layer * RowPitchMm(diameterMm);
        }

        /// <summary>A row of bars spread across the web inside the stirrup, less the inset on each side.</summary>
        public static List<SectionBar> WebRow(BeamCanvasSection section, double stirrupMm, int count, double diameterMm, double y, double insetMm)
        {
            double left = section.WebLeftMm + section.CoverSideMm + stirrupMm + diameterMm / 2 + insetMm;
            double right = section.WebRightMm - section.CoverSideMm - stirrupMm - diameterMm / 2 - insetMm;
            return Enumerable.Range(0, Math.Max(0, count))
                .Select(i => Bar(count > 1 ? left + (right - left) * i / (count - 1) : (left + right) / 2, y, diameterMm))
                .ToList();
        }

        /// <summary>Side bars in pairs (left, right) at even heights between the top and bottom rows.</summary>
        public static List<SectionBar> SideBars(BeamCanvasSection section, double stirrupMm, double diameterMm, int perFace)
        {
            double top = TopRowY(section, stirrupMm, diameterMm, 0), bottom = BottomRowY(section, stirrupMm, diameterMm, 0);
            double left = section.WebLeftMm + section.CoverSideMm + stirrupMm + diameterMm / 2;
            double right = section.WebRightMm - section.CoverSideMm - stirrupMm - diameterMm / 2;
            var bars = new List<SectionBar>();
            for (int k = 1; k <= perFace; k++)
            {
                double y = top + (bottom - top) * k / (perFace + 1);
                bars.Add(Bar(left, y, diameterMm));
                bars.Add(Bar(right, y, diameterMm));
            }
            return bars;
        }

        /// <summary>Bars near the top of each flange outstand and, when asked, a tie round each outstand.</summary>
        public static FlangeLayout Flanges(BeamCanvasSection section, int barsPerOutstand, double barDiameterMm, double tieDiameterMm, bool ties)
        {
            var layout = new FlangeLayout();
            if (!section.IsFlanged || section.Outline == null) { return layout; }
            foreach (var (outside, face) in new[] { (section.Outline.Where(p => p.X < section.WebLeftMm - 1e-3).ToList(), section.WebLeftMm), (section.Outline.Where(p => p.X > section.WebRightMm + 1e-3).ToList(), section.WebRightMm) })
            {
                if (!outside.Any()) { continue; }
                double outer = face == section.WebLeftMm ? outside.Min(p => p.X) : outside.Max(p => p.X);
                double direction = Math.Sign(outer - face);
                double top = outside.Min(p => p.Y), bottom = outside.Max(p => p.Y);
                double from = outer - direction * (section.CoverSideMm + tieDiameterMm + barDiameterMm / 2), to = face + direction * barDiameterMm / 2;
                double y = top + section.CoverTopMm + tieDiameterMm + barDiameterMm / 2;
                for (int i = 0; i < barsPerOutstand; i++)
                {
                    layout.Bars.Add(Bar(barsPerOutstand > 1 ? from + (to - from) * i / (barsPerOutstand - 1) : (from + to) / 2, y, barDiameterMm));
                }
                if (ties)
                {
                    double o = outer - direction * (section.CoverSideMm + tieDiameterMm / 2);
                    double up = top + section.CoverTopMm + tieDiameterMm / 2, down = bottom - section.CoverBottomMm - tieDiameterMm / 2;
                    if (down - up > tieDiameterMm)
                    {
                        layout.Ties.Add(new List<Point> { new Point(o, up), new Point(face, up), new Point(face, down), new Point(o, down) });
                    }
                }
            }
            return layout;
        }

        private static SectionBar Bar(double x, double y, double diameterMm)
        {
            return new SectionBar { Key = string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", x, y), X = x, Y = y, DiameterMm = diameterMm };
        }
    }
}
