using System;

namespace TaldaTix.Tools.RebarCanvas;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>Small opening diagram for the design card: the loop polygon, the
/// opening's bounding rectangle, the four sides and the four corners, each
/// drawn by its state, with the targeted side emphasized. Click a side line
/// or corner mark to target that part. The loop is given in opening-local
/// millimetres (+x right, +y up, origin at the insertion point); drawing is
/// centred on the opening's own extent under a margin that adapts to the
/// opening size.</summary>
public class OpeningCanvas : UserControl
{
    private const double TapRadius = 12.0;    // label gap and corner tap radius (px)
    private const double SideOffset = 7.0;    // gap between an edge and its side line (px)
    private const double CornerOffset = 16.0; // corner mark offset along the diagonal (px)

    private readonly Canvas _surface;
    private const string LoopFillKey = "Bs.PrimarySoft"; private const string LoopStrokeKey = "Bs.LineStrong"; private const string CageStrokeKey = "Bs.FgFaint"; private const string SelectedKey = "Bs.Primary"; private const string OnKey = "Bs.Ok"; private const string OffKey = "Bs.FgFaint"; private const string IdleKey = "Bs.LineStrong"; private const string DangerKey = "Bs.Danger"; private const string AccentKey = "Bs.Accent"; private const string LabelKey = "Bs.FgMuted";
    private double _widthMm; private double _heightMm; // header width/height (mm)
    private List<List<Point>> _loops;
    private OpeningPartState[] _sideStates, _cornerStates;
    private string[] _labels;
    private int _highlightedSide = -1;

    /// <summary>Raised with the side index (0..3) when a side line is tapped.</summary>
    public event Action<int> SideClicked;
    /// <summary>Raised with the corner index (0..3) when a corner mark is tapped.</summary>
    public event Action<int> CornerClicked;

    public OpeningCanvas()
    {
        // The transparent background makes empty canvas area hit-testable. Clipping trims marks
        // and labels that fall past the edges.
        var panel = new Canvas { ClipToBounds = true };
        panel.Background = Brushes.Transparent;
        _surface = panel;
        _loops = new List<List<Point>>();
        _sideStates = new OpeningPartState[4];
        _cornerStates = new OpeningPartState[4];
        _labels = new string[4];
        Content = panel;
        SizeChanged += OnSizeChanged;
    }

    /// <summary>Set the opening geometry and render it.</summary>
    /// <param name="openingWidthMm">Header width along the host wall.</param>
    /// <param name="openingHeightMm">Opening height.</param>
    /// <param name="loopsMm">The opening cutter loop(s) (extra inner loops only for
    ///   concave plans), in opening-local millimetres.</param>
    /// <param name="sideStates">Per-side (bottom, top, left, right) states.</param>
    /// <param name="cornerStates">Per-corner (0..3, counter-clockwise from
    ///   bottom-left) states.</param>
    /// <param name="labels">Optional per-side short labels (e.g. the measured
    ///   shortfall); null/empty entries are skipped.</param>
    public void SetOpening(double openingWidthMm, double openingHeightMm,
        IEnumerable<IList<Point>> loopsMm, OpeningPartState[] sideStates,
        OpeningPartState[] cornerStates, string[] labels)
    {
        _widthMm = openingWidthMm;
        _heightMm = openingHeightMm;
        _loops = loopsMm.Select(l => l.ToList()).ToList();
        _sideStates = sideStates;
        _cornerStates = cornerStates;
        _labels = labels;
        Render();
    }

    public void Clear()
    {
        // Zero size makes Render clear and return early. Loops, states and labels are kept.
        _widthMm = _heightMm = 0.0;
        Render();
    }

    /// <summary>Emphasize (or clear, with a negative number) one side from
    /// outside, e.g. the panel's selected target. A side without a host is
    /// never emphasized.</summary>
    public void HighlightSide(int side)
    {
        _highlightedSide = side;
        Render();
    }

    private void Render()
    {
        double width = ActualWidth, height = ActualHeight;
        _surface.Children.Clear();
        // A surface of 24 px or less would give a zero or negative scale. Children are already
        // cleared, so an empty diagram shows nothing. Before first layout ActualWidth is 0, and
        // SizeChanged renders later.
        if (width <= 24.0 || height <= 24.0 || _widthMm <= 0.0 || _heightMm <= 0.0)
        {
            return;
        }

        // The margin grows with the opening so side lines, labels and corner marks keep room
        // around it. For a 1000 x 2100 mm opening, 0.6 x 2100 = 1260 mm beats the 600 mm floor.
        var margin = Math.Max(600.0, 0.6 * Math.Max(_widthMm, _heightMm));
        // 24 px is a 12 px pad on each side. With a 300 x 200 px surface and that 1260 mm margin,
        // the spans are 3520 and 4620 mm, so scale = min(276/3520, 176/4620) ≈ 0.038 px/mm.
        var scale = Math.Min((width - 24.0) / (_widthMm + 2.0 * margin), (height - 24.0) / (_heightMm + 2.0 * margin));
        var originX = (width - (_widthMm + 2.0 * margin) * scale) / 2.0 + margin * scale;
        // baseY is the screen y of mm y = 0. pt subtracts y because screen y grows downward, so +y
        // in millimetres goes up on screen.
        var baseY = (height + (_heightMm + 2.0 * margin) * scale) / 2.0 - margin * scale;
        Func<double, double, Point> pt = (x, y) => new Point(originX + x * scale, baseY - y * scale);

        // Loops first (background): all loops form one EvenOdd-filled
        // PathGeometry, so an inner loop shows as a hole in the plan.
        var geo = new PathGeometry { FillRule = FillRule.EvenOdd };
        // Loops with fewer than three points enclose no area and are skipped.
        foreach (var loop in _loops.Where(l => l.Count > 2))
        {
            var fig = new PathFigure { StartPoint = pt(loop[0].X, loop[0].Y), IsClosed = true };
            fig.Segments.Add(new PolyLineSegment(loop.Skip(1).Select(p => pt(p.X, p.Y)), true));
            geo.Figures.Add(fig);
        }

        var shape = new Path { Data = geo, StrokeThickness = 1.0 };
        shape.SetResourceReference(Shape.FillProperty, "Bs.PrimarySoft");
        shape.SetResourceReference(Shape.StrokeProperty, "Bs.LineStrong");
        _surface.Children.Add(shape);

        // Bounding cage: the opening's own extent as a dashed rectangle, so a
        // shortfall (host did not cover the whole opening) is legible — the
        // distance between the plan outline and this cage is what the
        // per-side labels report.
        var p0 = pt(0.0, 0.0);
        var p1 = pt(_widthMm, 0.0);
        var p2 = pt(_widthMm, _heightMm);
        var p3 = pt(0.0, _heightMm);
        // Both sizes come out positive because y is flipped. p3 is the top-left on screen, hence
        // the Left/Top below.
        var cage = new Rectangle { Width = p1.X - p0.X, Height = p0.Y - p3.Y, StrokeThickness = 1.0, StrokeDashArray = new DoubleCollection { 4, 3 } };
        cage.SetResourceReference(Shape.StrokeProperty, "Bs.FgFaint");
        Canvas.SetLeft(cage, p3.X);
        Canvas.SetTop(cage, p3.Y);
        _surface.Children.Add(cage);

        // Side lines 7px outside their edges; corner marks 16px out along the diagonal.
        var sides = new (Point A, Point B, Vector Outward)[]
        {
            (p0, p1, new Vector(0, 1)),
            (p3, p2, new Vector(0, -1)),
            (p0, p3, new Vector(-1, 0)),
            (p1, p2, new Vector(1, 0))
        };

        for (var side = 0; side < 4; side++)
        {
            var o = sides[side].Outward; var off = SideOffset;
            DrawSide(side, new Point(sides[side].A.X + o.X * off, sides[side].A.Y + o.Y * off), new Point(sides[side].B.X + o.X * off, sides[side].B.Y + o.Y * off), o);
        }

        // Outward vectors are in screen space (+y down). Corners run p0 bottom-left, p1
        // bottom-right, p2 top-right, p3 top-left.
        var corners = new (Point P, Vector Outward)[] { (p0, new Vector(-1, 1)), (p1, new Vector(1, 1)), (p2, new Vector(1, -1)), (p3, new Vector(-1, -1)) };
        for (var corner = 0; corner < 4; corner++)
        {
            var dir = corners[corner].Outward;
            // Normalizing makes CornerOffset a true 16 px distance rather than 16·√2.
            dir.Normalize();
            DrawCorner(corner, corners[corner].P + dir * CornerOffset, dir);
        }
    }

    private void DrawSide(int side, Point start, Point end, Vector outward)
    {
        OpeningPartState state = _sideStates[side];
        // A NoHost side is never emphasized, whatever HighlightSide was given. A number outside
        // 0..3 simply matches no side.
        bool selected = side == _highlightedSide && state != OpeningPartState.NoHost;
        string brushKey = selected ? "Bs.Primary" : (state == OpeningPartState.Off ? "Bs.FgFaint" : (state == OpeningPartState.On ? "Bs.Ok" : "Bs.LineStrong"));
        var restKey = brushKey;
        // The visible line ignores hits, so the wider transparent hitLine added after it takes the
        // input.
        var line = new Line { X1 = start.X, Y1 = start.Y, X2 = end.X, Y2 = end.Y, StrokeThickness = state == OpeningPartState.On || selected ? 4 : 2, StrokeDashArray = state != OpeningPartState.On ? new DoubleCollection { 3, 2 } : null, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round, IsHitTestVisible = false };
        line.SetResourceReference(Shape.StrokeProperty, restKey);
        _surface.Children.Add(line);
        // The labels, sideStates and cornerStates arrays are indexed 0..3, so each needs at least
        // four entries.
        if (!string.IsNullOrEmpty(_labels[side]))
        {
            var label = new TextBlock { Text = _labels[side], FontSize = 10.0, IsHitTestVisible = false };
            label.SetResourceReference(TextBlock.ForegroundProperty, state == OpeningPartState.NoHost ? "Bs.FgFaint" : "Bs.FgMuted");
            label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var anchor = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2) + outward * TapRadius;
            // Top and bottom labels are centred on the anchor. The outward.X term shifts left
            // labels to end at the anchor and right labels to start there, so text extends away
            // from the edge.
            Canvas.SetLeft(label, anchor.X - label.DesiredSize.Width / 2 + outward.X * label.DesiredSize.Width / 2);
            Canvas.SetTop(label, anchor.Y - label.DesiredSize.Height / 2);
            _surface.Children.Add(label);
        }

        // A NoHost side still draws its line and label but gets no hit target, so it cannot be
        // clicked.
        if (state == OpeningPartState.NoHost)
        {
            return;
        }

        var hitLine = new Line { X1 = start.X, Y1 = start.Y, X2 = end.X, Y2 = end.Y, Stroke = Brushes.Transparent, StrokeThickness = 14.0, Cursor = Cursors.Hand };
        // Hover swaps the stroke, and leaving restores the key chosen at this render.
        hitLine.MouseEnter += (_, _) => line.SetResourceReference(Shape.StrokeProperty, "Bs.FgFaint");
        hitLine.MouseLeave += (_, _) => line.SetResourceReference(Shape.StrokeProperty, restKey);
        hitLine.MouseLeftButtonDown += (_, args) =>
        {
            // Handled stops the tap from bubbling to ancestors.
            args.Handled = true;
            SideClicked?.Invoke(side);
        };
        _surface.Children.Add(hitLine);
    }

    private void DrawCorner(int corner, Point center, Vector direction)
    {
        OpeningPartState state = _cornerStates[corner];
        var brushKey = state == OpeningPartState.Off ? "Bs.FgFaint" : (state == OpeningPartState.On ? "Bs.Ok" : "Bs.LineStrong");
        // The mark is 18 px long, perpendicular to the diagonal.
        var half = new Vector(direction.Y, -direction.X) * 9.0;
        var mark = new Line { X1 = center.X - half.X, Y1 = center.Y - half.Y, X2 = center.X + half.X, Y2 = center.Y + half.Y, StrokeThickness = state == OpeningPartState.On ? 4 : 2, StrokeDashArray = state != OpeningPartState.On ? new DoubleCollection { 2, 2 } : null, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round, IsHitTestVisible = false };
        mark.SetResourceReference(Shape.StrokeProperty, brushKey);
        _surface.Children.Add(mark);

        if (state == OpeningPartState.NoHost)
        {
            return;
        }

        // The 24 px disc is 2 x TapRadius, centred on the mark.
        var hitDisc = new Ellipse { Width = 24, Height = 24, Fill = Brushes.Transparent, Cursor = Cursors.Hand };
        Canvas.SetLeft(hitDisc, center.X - TapRadius);
        Canvas.SetTop(hitDisc, center.Y - TapRadius);
        hitDisc.MouseEnter += (_, _) => mark.SetResourceReference(Shape.StrokeProperty, "Bs.FgFaint");
        hitDisc.MouseLeave += (_, _) => mark.SetResourceReference(Shape.StrokeProperty, brushKey);
        hitDisc.MouseLeftButtonDown += (_, args) =>
        {
            args.Handled = true;
            CornerClicked?.Invoke(corner);
        };
        _surface.Children.Add(hitDisc);
    }

    /// <summary>
    /// Scale depends on ActualWidth/Height, so every resize redraws.
    /// </summary>
    private void OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e) => Render();
}
