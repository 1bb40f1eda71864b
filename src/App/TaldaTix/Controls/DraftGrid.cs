/*
 * Draws a non-interactive 24-unit grid across the element, with every fifth line at full opacity
 * and the others faded.
 */
using System.Windows;
using System.Windows.Media;

namespace TaldaTix.Controls;
using k = TaldaTix.Resources.Ks;

public class DraftGrid : SketchBase
{
    public DraftGrid() => IsHitTestVisible = false;

    protected override void OnRender(DrawingContext dc)
    {
        var fine = P(k.zv.pvf(), 1);
        var major = P(k.zv.pvf(), 1);
        // Cloning first lets the opacity change without touching the shared resource brush, which
        // the major pen still uses.
        fine.Brush = fine.Brush.CloneCurrentValue(); fine.Brush.Opacity = .45;
        const double g = 24;
        int n = 0;
        // Starting at .5 puts 1-unit lines on pixel centers: at width 100, x is .5, 24.5, 48.5,
        // 72.5 and 96.5, and n = 0 draws a major line.
        for (double x = .5; x < ActualWidth; x += g, n++) dc.DrawLine(n % 5 == 0 ? major : fine, new Point(x, 0), new Point(x, ActualHeight));
        n = 0; for (double y = .5; y < ActualHeight; y += g, n++) dc.DrawLine(n % 5 == 0 ? major : fine, new Point(0, y), new Point(ActualWidth, y));
    }
}
