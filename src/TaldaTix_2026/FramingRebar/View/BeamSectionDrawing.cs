/*
 * Draws a beam cross-section onto a WPF canvas from millimetre geometry, shared by the add-rebar
 * and flange-rebar panels. Draw clears the canvas and picks one uniform scale. Every point then
 * goes through the local At function, so the outline, stirrup, ties, links and bars stay aligned.
 * Drawing order sets the stacking: outline, label, stirrup, ties and links, existing bars, and
 * finally highlighted bars on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using TaldaTix.Tools.FramingRebar.DrawCanvas;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.FramingRebar.View;

/// <summary>Shared section drawing for the Add Rebar and Flange Rebar panels</summary>
public static class BeamSectionDrawing
{
    /// <summary>
    /// TopMargin leaves room for the label, which is added with no position and so sits at the
    /// canvas top-left.
    /// </summary>
    private const double LeftMargin = 30, TopMargin = 22;
    private const double WidthBudget = 200.0, HeightBudget = 170.0;

    public static void Draw(Canvas canvas, DrawCanvasGenerator painter, BeamCanvasSection section, double tieMm,
        IEnumerable<SectionBar> context, IEnumerable<SectionBar> highlighted,
        IEnumerable<List<Point>>? ties = null, IEnumerable<(Point A, Point B)>? links = null)
    {
        canvas.Children.Clear();
        // One scale for both axes fits the section into the 200 x 170 px box without distortion.
        // For example, 300 x 600 mm gives min(0.667, 0.283) = 0.283, so the height becomes 170 px
        // and the width 85 px. Callers check that the width and height are positive first.
        double scale = Math.Min(WidthBudget / section.WidthMm, HeightBudget / section.HeightMm);

        // Beam outline
        var outline = new Polygon
        {
            Stroke = painter.blue, StrokeThickness = 1.5,
            Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(24, 0, 173, 181))
        };
        foreach (var point in section.Outline) outline.Points.Add(At(point.X, point.Y));
        canvas.Children.Add(outline);
        canvas.Children.Add(new TextBlock
        {
            Text = $"{section.Label}: {section.WidthMm:0} x {section.HeightMm:0}",
            FontSize = 10, Foreground = System.Windows.Media.Brushes.Gray
        });

        // Stirrup inside the web
        var coreOrigin = At(section.WebLeftMm + section.CoverSideMm, section.CoverTopMm);
        var core = new Rectangle
        {
            Width = Math.Max(1, (section.WebRightMm - section.WebLeftMm - 2 * section.CoverSideMm) * scale),
            Height = Math.Max(1, (section.HeightMm - section.CoverTopMm - section.CoverBottomMm) * scale),
            Stroke = painter.blue, StrokeThickness = Math.Max(1, tieMm * scale)
        };
        Canvas.SetLeft(core, coreOrigin.X);
        Canvas.SetTop(core, coreOrigin.Y);
        canvas.Children.Add(core);

        // Ties and links
        foreach (var tie in ties ?? Enumerable.Empty<List<Point>>())
        {
            // Each tie is a closed polygon through its points, using the scaled tie thickness.
            var polyline = new Polygon
            {
                Stroke = painter.yellow, StrokeThickness = Math.Max(1, tieMm * scale)
            };
            foreach (var point in tie) polyline.Points.Add(At(point.X, point.Y));
            canvas.Children.Add(polyline);
        }
        foreach (var link in links ?? Enumerable.Empty<(Point A, Point B)>())
        {
            var from = At(link.A.X, link.A.Y);
            var to = At(link.B.X, link.B.Y);
            canvas.Children.Add(new Line
                { X1 = from.X, Y1 = from.Y, X2 = to.X, Y2 = to.Y, Stroke = painter.yellow, StrokeThickness = 1.5 });
        }

        // Existing bars, then highlighted bars
        foreach (var (bar, fill) in (context ?? Enumerable.Empty<SectionBar>()).Select(bar => (bar, (System.Windows.Media.Brush)painter.blue))
            .Concat((highlighted ?? Enumerable.Empty<SectionBar>()).Select(bar => (bar, (System.Windows.Media.Brush)painter.yellow))))
        {
            // Dots never shrink below 4 px. For example, a 12 mm bar at scale 0.283 would be 3.4
            // px, so it is drawn at 4 px.
            double diameter = Math.Max(4, bar.DiameterMm * scale);
            var dot = new Ellipse { Width = diameter, Height = diameter, Fill = fill };
            var center = At(bar.X, bar.Y);
            // An ellipse is placed by its top-left corner, so half the diameter is subtracted to
            // centre it on the bar.
            Canvas.SetLeft(dot, center.X - diameter / 2);
            Canvas.SetTop(dot, center.Y - diameter / 2);
            canvas.Children.Add(dot);
        }

        // Maps a millimetre point to canvas pixels with the captured scale, with no flip, so y
        // grows downward as on the canvas.
        Point At(double x, double y) => new(LeftMargin + x * scale, TopMargin + y * scale);
    }
}
