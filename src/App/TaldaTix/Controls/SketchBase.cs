/*
 * Base for custom-drawn elements: subclasses draw in OnRender with the themed pen, brush, label
 * and fit helpers here, and they are redrawn when BsTheme.Changed fires while they are loaded.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace TaldaTix.Controls;
using k = TaldaTix.Resources.Ks;

public abstract class SketchBase : FrameworkElement
{
    protected SketchBase()
    {
        // Subscribing only while loaded keeps an element that has left the tree from being held by
        // the static event.
        Loaded += (_, __) => BsTheme.Changed += Repaint;
        Unloaded += (_, __) => BsTheme.Changed -= Repaint;
    }

    /// <summary>
    /// The key gets a fixed prefix; a missing resource, or one that is not a Brush, falls back to
    /// gray.
    /// </summary>
    protected Brush B(string key) => TryFindResource(k.zv.oqm() + key) as Brush ?? Brushes.Gray;

    protected Pen P(string key, double w = 1, bool dash = false)
    {
        var pen = new Pen(B(key), w) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round, LineJoin = PenLineJoin.Round };
        // Dash lengths are multiples of the pen width: 2.5 drawn, then 2.0 gap.
        if (dash) pen.DashStyle = new DashStyle(new[] { 2.5, 2.0 }, 0);
        return pen;
    }

    protected void Label(DrawingContext dc, string text, Point at, double size = 10, bool center = true)
    {
        var ft = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
            new Typeface(new FontFamily(k.zv.oqn()), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
            size, B(k.zv.oqo()), VisualTreeHelper.GetDpi(this).PixelsPerDip);
        // at.Y is the top of the text, and with center set the text moves left by half its
        // measured width.
        dc.DrawText(ft, new Point(center ? at.X - ft.Width / 2 : at.X, at.Y));
    }

    protected void Fit(DrawingContext dc, double w, double h, System.Action draw)
    {
        // Picks a uniform scale and centers the result: a 200x100 element drawing 100x100 gets s =
        // 1 and an x offset of 50.
        var s = System.Math.Min(ActualWidth / w, ActualHeight / h);
        // s is zero before layout, when ActualWidth or ActualHeight is 0, and then nothing is
        // drawn.
        if (s <= 0) return;
        dc.PushTransform(new TranslateTransform((ActualWidth - w * s) / 2, (ActualHeight - h * s) / 2));
        dc.PushTransform(new ScaleTransform(s, s));
        draw();
        // Two pops match the two pushes, so later drawing is not transformed.
        dc.Pop(); dc.Pop();
    }

    /// <summary>
    /// Queued on the element's dispatcher, so the redraw runs after the handler returns.
    /// </summary>
    private void Repaint(object? _, System.EventArgs __) => Dispatcher.BeginInvoke((System.Action)InvalidateVisual);
}
