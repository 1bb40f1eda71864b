/*
 * Two WPF controls for modelling sketches. OpeningSketch draws a fixed 320×200 diagram with four
 * opening edges and four diagonal framing edges, and a left click toggles whichever edge lies
 * nearest the click. Each toggle flips a flag in ost or fst and re-renders, so the pen for that
 * edge changes. MockViewport is a content control whose Legend string is parsed into rows of
 * coloured bars inside a named template panel. The legend is rebuilt when the template is applied
 * and again whenever Legend changes.
 */
using TaldaTix.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace TaldaTix.Controls;

public class OpeningSketch : SketchBase
{
    /// <summary>
    /// On/off flags indexed like OpeningEdges and FramingEdges, all starting on; a false entry
    /// draws that edge with the outline pen instead.
    /// </summary>
    private readonly bool[] ost = new[] { true, true, true, true }, fst = new[] { true, true, true, true };
    private static readonly (Point A, Point B)[] OpeningEdges =
    {
        (new(100, 172), new(220, 172)), (new(100, 28), new(220, 28)),
        (new(103, 30), new(103, 170)), (new(217, 30), new(217, 170))
    };
    private static readonly (Point A, Point B)[] FramingEdges =
    {
        (new(85, 175), new(112, 148)), (new(208, 148), new(235, 175)),
        (new(208, 52), new(235, 25)), (new(85, 25), new(112, 52))
    };

    /// <summary>
    /// The constructor sets only a hand cursor.
    /// </summary>
    public OpeningSketch() => Cursor = Cursors.Hand;

    /// <summary>
    /// Height is always 200; the width is 320 when unconstrained, otherwise the available width
    /// capped at 360.
    /// </summary>
    protected override Size MeasureOverride(Size available) =>
        new(double.IsInfinity(available.Width) ? 320 : Math.Min(available.Width, 360), 200);

    protected override void OnRender(DrawingContext dc)
    {
        // Filling the whole area with a transparent brush makes empty parts hit-testable, so
        // clicks between edges still arrive.
        dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ActualWidth, ActualHeight));
        Fit(dc, 320, 200, () =>
        {
            dc.DrawRectangle(B(Wood.WdmFrameFill), P(Wood.WdmOutline), new Rect(10, 10, 300, 180));
            dc.DrawRectangle(B(Wood.WdmInk), P(Wood.WdmFillRull), new Rect(115, 40, 90, 120));
            for (var i = 0; i < 4; i++)
                dc.DrawLine(ost[i] ? P(Wood.WdmGlass, 4) : P(Wood.WdmOutline, 2, true), OpeningEdges[i].A, OpeningEdges[i].B);
            for (var i = 0; i < 4; i++)
                dc.DrawLine(fst[i] ? P(Wood.WdmRed, 3) : P(Wood.WdmOutline, 2, true), FramingEdges[i].A, FramingEdges[i].B);
            Label(dc, Wood.WdmSketchLabel, new Point(160, 94), 10, true);
        });
    }

    protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
    {
        var scale = Math.Min(ActualWidth / 320, ActualHeight / 200);
        var pos = e.GetPosition(this);
        // Maps the click back into 320×200 sketch space by undoing a centred uniform scale; e.g.
        // 360×200 gives scale 1 and x offset 20, so (180,100) becomes (160,100).
        var p = new Point((pos.X - (ActualWidth - 320 * scale) / 2) / scale, (pos.Y - (ActualHeight - 200 * scale) / 2) / scale);
        double Dist((Point A, Point B) l)
        {
            // Projects p onto the segment with t clamped to 0..1, so beyond the ends the distance
            // is to the nearest endpoint; (160,180) against the bottom opening edge gives t=0.5
            // and distance 8.
            var d = l.B - l.A; var t = Math.Max(0, Math.Min(1, ((p - l.A) * d) / d.LengthSquared));
            return (p - (l.A + t * d)).Length;
        }
        var o = Enumerable.Range(0, 4).OrderBy(i => Dist(OpeningEdges[i])).First();
        var f = Enumerable.Range(0, 4).OrderBy(i => Dist(FramingEdges[i])).First();
        // A framing edge wins only when strictly closer, so ties go to the opening edge; either
        // way nothing toggles unless it lies within 12 sketch units.
        if (Dist(FramingEdges[f]) < Dist(OpeningEdges[o])) { if (Dist(FramingEdges[f]) < 12) fst[f] = !fst[f]; }
        else if (Dist(OpeningEdges[o]) < 12) ost[o] = !ost[o];
        InvalidateVisual();
    }
}

public class MockViewport : System.Windows.Controls.ContentControl
{
    public static readonly DependencyProperty KindProperty =
        DependencyProperty.Register(Wood.WdmKindName, typeof(string), typeof(MockViewport), new PropertyMetadata(Wood.WdmView));
    public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register(Wood.WdmCaptionName, typeof(string), typeof(MockViewport));
    public static readonly DependencyProperty LegendProperty =
        DependencyProperty.Register(Wood.WdmLegendName, typeof(string), typeof(MockViewport),
            new PropertyMetadata(Wood.WdmLegendDefault, (d, _) => ((MockViewport)d).WdmDrawLegend()));
    public string Kind { get => (string)GetValue(KindProperty); set => SetValue(KindProperty, value); }
    public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
    public string Legend { get => (string)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }

    private System.Windows.Controls.Panel? WdmLegendPanel;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        WdmLegendPanel = GetTemplateChild(Wood.WdmChromeHost) as System.Windows.Controls.Panel;
        WdmDrawLegend();
    }

    private void WdmDrawLegend()
    {
        // Without the template panel there is nowhere to draw; OnApplyTemplate calls this again
        // once the panel is found.
        if (WdmLegendPanel is null)
            return;
        WdmLegendPanel.Children.Clear();
        // A null Legend falls back to MockBridge.WdwLegend; entries read "label=suffix" separated
        // by ';', empty entries are skipped, and text after a second '=' is ignored.
        foreach (var part in (Legend ?? MockBridge.WdwLegend).Split(';', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=')))
        {
            var dot = new System.Windows.Controls.Border
            {
                Width = 14, Height = 3, CornerRadius = new CornerRadius(1.5),
                Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center
            };
            // A resource reference keeps the bar tied to the brush key, so it follows resource
            // changes; an entry without '=' uses the Wood.WdmGlass suffix.
            dot.SetResourceReference(System.Windows.Controls.Border.BackgroundProperty, Wood.WdmBrushPrefix + (part.Length > 1 ? part[1].Trim() : Wood.WdmGlass));
            var item = new System.Windows.Controls.StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 2)
            };
            item.Children.Add(dot);
            item.Children.Add(new System.Windows.Controls.TextBlock { Text = part[0].Trim(), FontSize = 11 });
            WdmLegendPanel.Children.Add(item);
        }
    }
}
