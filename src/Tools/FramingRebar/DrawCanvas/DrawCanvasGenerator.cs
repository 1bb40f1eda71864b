/*
 * Draws rebar preview sketches on WPF canvases, adding shapes through four private helpers
 * (rectangle, dot, line, text). The section methods add to whatever the canvas already holds, and
 * take model sizes divided by scale plus margins in canvas units. The side-view methods first
 * clear the canvas and size themselves from its Width and Height. Both stirrup side views share
 * one table of relative stirrup positions. The tie methods order the picked bar centres around
 * their centroid and draw a closed polygon plus a hook line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TaldaTix.Tools.FramingRebar.DrawCanvas
{
    /// <summary>
    /// Draws the sketches of the beam and column rebar panels on a canvas: the section with its stirrup and
    /// bar rows, the stirrup zones along a member, and the ties around picked bars. Sizes are canvas units.
    /// </summary>
    public class DrawCanvasGenerator
    {
        /// <summary>
        /// Used by the side views and ties: blue for member outlines, yellow for bars and stirrups.
        /// These are public fields, so changing them recolours later drawings.
        /// </summary>
        public SolidColorBrush blue = new SolidColorBrush(Color.FromRgb(0, 173, 181));
        public SolidColorBrush yellow = new SolidColorBrush(Color.FromRgb(255, 193, 7));

        /// <summary>Names of the side-bar sketches (with hook, L direction) the panels show.</summary>
        public string SideBarWithHook { get; }
        public string SideBarLDirection { get; }

        public DrawCanvasGenerator(string sideBarWithHook, string sideBarLDirection)
        {
            SideBarWithHook = sideBarWithHook;
            SideBarLDirection = sideBarLDirection;
        }

        #region Beam section

        public void DrawBeamSection(Canvas canvas, double scale, double marginX, double marginY, double width, double height, Brush brush)
        {
            // Sizes are divided by scale, while margins are already canvas units: a 300-wide
            // section at scale 2 draws 150 wide.
            AddRectangle(canvas, marginX, marginY, width / scale, height / scale, brush, 1.5);
        }

        public void DrawStirrup(Canvas canvas, double marginX, double marginY, double scale, double width, double height, double cover, double stirrupDia, double rebarDia, Brush brush)
        {
            // The stirrup centreline sits cover plus half a stirrup inside the outline: cover 25,
            // stirrup 10, scale 2 gives an inset of 15. Math.Max keeps the size and stroke at
            // least 1 when the inset eats the section.
            double inset = (cover + stirrupDia / 2) / scale;
            AddRectangle(canvas, marginX + inset, marginY + inset, Math.Max(1, width / scale - 2 * inset), Math.Max(1, height / scale - 2 * inset), brush, Math.Max(1, stirrupDia / scale));
        }

        /// <summary>A row of <paramref name="count"/> bars at height <paramref name="y"/>, spread inside the stirrup.</summary>
        public void DrawLayerMainBarSection(Canvas canvas, double marginX, double y, double scale, double width, double cover, double stirrupDia, double rebarDia, int count, Brush brush)
        {
            // Dots never shrink below 4 canvas units, so thin bars stay visible.
            double size = Math.Max(4, rebarDia / scale);
            // The first and last centres sit half a dot inside the stirrup's inner face on each
            // side.
            double first = marginX + (cover + stirrupDia) / scale + size / 2;
            double last = marginX + width / scale - (cover + stirrupDia) / scale - size / 2;
            for (int i = 0; i < count; i++)
            {
                // Bars are spread evenly from first to last, and a single bar sits midway. First
                // 20, last 120 and count 3 give 20, 70 and 120.
                double x = count > 1 ? first + (last - first) * i / (count - 1) : (first + last) / 2;
                AddDot(canvas, x, y, size, brush);
            }
        }

        /// <summary>A group of bars in a row with its label: the bars of a group are drawn close together.</summary>
        public void HorizontalGroupSection(Canvas canvas, double x, double y, double width, double height, double spacing, double diameter, string text, Brush frame, Brush bars, int groups)
        {
            AddRectangle(canvas, x, y, width, height, frame, 1);
            // Draws twice as many dots as groups, centred on the frame: groups 2 with spacing 10
            // puts dots at -15, -5, +5 and +15 from the middle.
            for (int i = 0; i < Math.Max(1, groups) * 2; i++)
            {
                AddDot(canvas, x + width / 2 + (i - groups + 0.5) * spacing, y + height / 2, diameter, bars);
            }
            // The label starts 4 units right of the frame, aligned with its top.
            AddText(canvas, x + width + 4, y, text);
        }

        /// <summary>A straight link across the beam with hooks at both ends, turned by <paramref name="angle"/>.</summary>
        public void DrawHook(Canvas canvas, double marginX, double y, double scale, double width, double cover, double stirrupDia, double sideDia, Brush brush, double angle)
        {
            // left and right are the inner faces of the stirrup.
            double left = marginX + (cover + stirrupDia) / scale, right = marginX + width / scale - (cover + stirrupDia) / scale;
            // The hook is twice the side bar diameter, but at least 4 units.
            double hook = Math.Max(4, 2 * sideDia / scale);
            AddLine(canvas, left, y, right, y, brush, Math.Max(1, stirrupDia / scale));
            // Hooks turn by angle/4 radians and mirror each other: the left one goes right and
            // down, the right one goes left and up. Angle π gives 45°.
            AddLine(canvas, left, y, left + hook * Math.Cos(angle / 4), y + hook * Math.Sin(angle / 4), brush, 1);
            AddLine(canvas, right, y, right - hook * Math.Cos(angle / 4), y - hook * Math.Sin(angle / 4), brush, 1);
        }

        #endregion

        #region Sketches along the member

        public void DrawTopMainRebar(Canvas canvas, int layers) => DrawMainRebar(canvas, layers, true);

        public void DrawBottomMainRebar(Canvas canvas, int layers) => DrawMainRebar(canvas, layers, false);

        private void DrawMainRebar(Canvas canvas, int layers, bool top)
        {
            // Side-view sketches clear the canvas first, so each call replaces the previous
            // sketch.
            canvas.Children.Clear();
            // Extent falls back to 260×120 when the canvas size is unset (NaN) or not positive.
            double width = Extent(canvas.Width, 260), height = Extent(canvas.Height, 120);
            AddRectangle(canvas, 10, 10, width - 20, height - 20, blue, 1.5);
            for (int i = 0; i < layers; i++)
            {
                // Top layers step down 8 units from y = 20, and bottom layers step up from height
                // − 20. Three top layers sit at 20, 28 and 36.
                double y = top ? 20 + 8 * i : height - 20 - 8 * i;
                AddLine(canvas, 15, y, width - 15, y, yellow, 2);
            }
        }

        public void DrawAddTopRebar(Canvas canvas) => DrawAddRebar(canvas, true);

        public void DrawAddBottomRebar(Canvas canvas) => DrawAddRebar(canvas, false);

        private void DrawAddRebar(Canvas canvas, bool top)
        {
            canvas.Children.Clear();
            double width = Extent(canvas.Width, 260), height = Extent(canvas.Height, 120);
            AddRectangle(canvas, 10, 10, width - 20, height - 20, blue, 1.5);
            double y = top ? 20 : height - 20;
            // Top extra bars are two pieces, each a quarter of the usable length from an end,
            // while the bottom bar spans the middle half. At width 260 the usable length is 230:
            // the top pieces run 15–72.5 and 187.5–245, and the bottom bar runs 72.5–187.5.
            if (top)
            {
                AddLine(canvas, 15, y, 15 + (width - 30) / 4, y, yellow, 2);
                AddLine(canvas, width - 15 - (width - 30) / 4, y, width - 15, y, yellow, 2);
            }
            else
            {
                AddLine(canvas, 15 + (width - 30) / 4, y, width - 15 - (width - 30) / 4, y, yellow, 2);
            }
        }

        public void DrawSupportRebar(Canvas canvas)
        {
            canvas.Children.Clear();
            double width = Extent(canvas.Width, 260), height = Extent(canvas.Height, 120);
            AddRectangle(canvas, 10, 10, width - 20, height - 20, blue, 1.5);
            // Support rebar is a single bar at mid-height.
            AddLine(canvas, 15, height / 2, width - 15, height / 2, yellow, 2);
        }

        public void DrawStirrupTypeL(Canvas canvas) => DrawStirrupZones(canvas, false);

        public void DrawStirrupTypeL4(Canvas canvas) => DrawStirrupZones(canvas, true);

        /// <summary>A beam side view with its stirrups: even (L), or dense in the end quarters (L4).</summary>
        private void DrawStirrupZones(Canvas canvas, bool quarters)
        {
            canvas.Children.Clear();
            double width = Extent(canvas.Width, 260), height = Extent(canvas.Height, 120);
            AddRectangle(canvas, 10, 10, width - 20, height - 20, blue, 1.5);
            double length = width - 30;
            foreach (double t in StirrupPositions(quarters))
            {
                // Each relative position t from 0 to 1 maps to x = 15 + length·t across the span.
                AddLine(canvas, 15 + length * t, 15, 15 + length * t, height - 15, yellow, 1.5);
            }
        }

        public void DrawColumnStirrupTypeL(Canvas canvas, double x, double y, double width, double height, double labelWidth, double margin)
            => DrawColumnStirrups(canvas, x, y, width, height, labelWidth, margin, false);

        public void DrawColumnStirrupTypeL4(Canvas canvas, double x, double y, double width, double height, double labelWidth, double margin)
            => DrawColumnStirrups(canvas, x, y, width, height, labelWidth, margin, true);

        /// <summary>A column side view (x is its centre) with its stirrups: even (L), or dense in the end quarters (L4).</summary>
        private void DrawColumnStirrups(Canvas canvas, double x, double y, double width, double height, double labelWidth, double margin, bool quarters)
        {
            canvas.Children.Clear();
            double left = x - labelWidth / 2;
            // height is the canvas y of the column bottom, not a length: the outline runs from y
            // down to height, labelWidth wide and centred on x.
            AddRectangle(canvas, left, y, labelWidth, height - y, blue, 1.5);
            foreach (double t in StirrupPositions(quarters))
            {
                // t = 0 falls at the bottom (height) and t = 1 at the top (y). Each line is inset
                // margin/4 from both sides.
                double at = height - (height - y) * t;
                AddLine(canvas, left + margin / 4, at, left + labelWidth - margin / 4, at, yellow, 1.5);
            }
        }

        private static IEnumerable<double> StirrupPositions(bool quarters)
        {
            // The even layout has 11 positions, one every tenth. The quarters layout has 15: six
            // at 0.05 steps over 0–0.25 and 0.75–1, plus 0.375, 0.5 and 0.625 in the middle.
            if (!quarters) return Enumerable.Range(0, 11).Select(i => i / 10.0);
            return Enumerable.Range(0, 6).Select(i => i / 20.0)
                .Concat(Enumerable.Range(1, 3).Select(i => 0.25 + i / 8.0))
                .Concat(Enumerable.Range(0, 6).Select(i => 0.75 + i / 20.0));
        }

        #endregion

        #region Ties around picked bars

        public void DrawCStirrupHook(Canvas canvas, double x1, double y1, double x2, double y2, double barSize, double thickness, double hook)
            => DrawTie(canvas, new[] { new Point(x1, y1), new Point(x2, y2) }, barSize, thickness, hook);

        public void DrawTriagleStirrupHook(Canvas canvas, double x1, double y1, double x2, double y2, double x3, double y3, double barSize, double thickness, double hook)
            => DrawTie(canvas, new[] { new Point(x1, y1), new Point(x2, y2), new Point(x3, y3) }, barSize, thickness, hook);

        public void DrawRectangleStirrupHook(Canvas canvas, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double barSize, double thickness, double hook)
            => DrawTie(canvas, new[] { new Point(x1, y1), new Point(x2, y2), new Point(x3, y3), new Point(x4, y4) }, barSize, thickness, hook);

        /// <summary>A tie wrapped round the bar centres (half a bar outside them) with a hook at its closing corner.</summary>
        private void DrawTie(Canvas canvas, IList<Point> centres, double barSize, double thickness, double hook)
        {
            double cx = centres.Average(p => p.X), cy = centres.Average(p => p.Y);
            // With three or four bars, sorting by angle around the centroid gives a polygon that
            // does not cross itself, whatever order the points arrive in. Two bars keep their
            // given order.
            List<Point> ordered = centres.Count > 2 ? centres.OrderBy(p => Math.Atan2(p.Y - cy, p.X - cx)).ToList() : centres.ToList();
            Polygon tie = new Polygon { Stroke = yellow, StrokeThickness = thickness };
            foreach (Point p in ordered)
            {
                // Each corner is pushed half a bar outward from the centroid so the tie wraps the
                // bars. A centre lying on the centroid gets no push, since a zero vector is not
                // normalised.
                Vector out1 = new Vector(p.X - cx, p.Y - cy);
                if (out1.Length > 1e-9) out1.Normalize();
                tie.Points.Add(new Point(p.X + out1.X * barSize / 2, p.Y + out1.Y * barSize / 2));
            }
            // With two bars the radial push gives a flat line, so a rectangle half a bar either
            // side replaces it. Bars at (0,0) and (10,0) with barSize 4 give corners (0,2),
            // (10,2), (10,−2) and (0,−2).
            if (centres.Count == 2)
            {
                Vector along = ordered[1] - ordered[0];
                along.Normalize();
                Vector side = new Vector(-along.Y, along.X) * (barSize / 2);
                tie.Points.Clear();
                foreach (Point p in new[] { ordered[0] + side, ordered[1] + side, ordered[1] - side, ordered[0] - side }) tie.Points.Add(p);
            }
            canvas.Children.Add(tie);
            Point start = tie.Points[0];
            // The hook starts at the first corner and runs hook units toward the centroid.
            // Dividing by Max(1, distance) normalises the direction, but a corner within 1 unit of
            // the centroid gives a shorter line.
            AddLine(canvas, start.X, start.Y, start.X + (cx - start.X) / Math.Max(1, Distance(start, cx, cy)) * hook, start.Y + (cy - start.Y) / Math.Max(1, Distance(start, cx, cy)) * hook, yellow, thickness);
        }

        #endregion

        private static double Distance(Point p, double x, double y) => Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y));

        private static double Extent(double value, double fallback) => double.IsNaN(value) || value <= 0 ? fallback : value;

        private static void AddRectangle(Canvas canvas, double x, double y, double width, double height, Brush brush, double thickness)
        {
            // A size of at least 1 keeps a computed size that is negative or zero valid and
            // visible, as WPF rejects negative widths.
            Rectangle rectangle = new Rectangle { Width = Math.Max(1, width), Height = Math.Max(1, height), Stroke = brush, StrokeThickness = thickness };
            Canvas.SetLeft(rectangle, x);
            Canvas.SetTop(rectangle, y);
            canvas.Children.Add(rectangle);
        }

        private static void AddDot(Canvas canvas, double x, double y, double size, Brush brush)
        {
            Ellipse dot = new Ellipse { Width = size, Height = size, Fill = brush };
            // Canvas Left and Top place the top-left corner, so half the size is taken off to
            // centre the dot on (x, y).
            Canvas.SetLeft(dot, x - size / 2);
            Canvas.SetTop(dot, y - size / 2);
            canvas.Children.Add(dot);
        }

        private static void AddLine(Canvas canvas, double x1, double y1, double x2, double y2, Brush brush, double thickness)
        {
            canvas.Children.Add(new Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Stroke = brush, StrokeThickness = thickness });
        }

        private static void AddText(Canvas canvas, double x, double y, string text)
        {
            TextBlock block = new TextBlock { Text = text, FontSize = 10, Foreground = Brushes.Gray };
            Canvas.SetLeft(block, x);
            Canvas.SetTop(block, y);
            canvas.Children.Add(block);
        }
    }
}
