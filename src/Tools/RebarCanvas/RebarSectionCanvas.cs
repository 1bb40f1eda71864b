/*
 * Draws a scaled rebar section in WPF, with its outline, stirrup, bars and existing ties, and lets
 * the user click bars one at a time to define a new tie. Callers supply geometry in millimetres
 * through SetSection and SetTies, and start picking with StartPick. Every state change ends in
 * Redraw, which clears all shapes and rebuilds them from the stored fields. Picked keys build up
 * until their count reaches PickCount. TieCompleted then fires with those keys, and
 * PickStateChanged tells listeners to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TaldaTix.Tools.FramingRebar.DrawCanvas;

namespace TaldaTix.Tools.RebarCanvas;

public class RebarSectionCanvas : UserControl
{
    /// <summary>
    /// Pixel margin kept free on each side when the section is fitted into the control.
    /// </summary>
    private const double CanvasMargin = 18;
    /// <summary>
    /// Minimum on-screen bar diameter in pixels, so thin bars stay clickable: an 8 mm bar at scale
    /// 0.88 would be 7.04 px, so it is drawn at 9.
    /// </summary>
    private const double MinBarSize = 9;
    private readonly Canvas _canvas = new() { ClipToBounds = true, Background = Brushes.Transparent };
    /// <summary>
    /// Supplies the blue and yellow brushes and the hook drawing routines used for ties.
    /// </summary>
    private readonly DrawCanvasGenerator _drawer = new(k.zv.lwo(), k.zv.lwp());
    private readonly Brush _sectionFill = CreateBrush(Color.FromArgb(24, 0, 173, 181));
    private readonly Brush _pickBrush = CreateBrush(Color.FromRgb(229, 57, 53));

    private double _sectionWidth = 300;
    private double _sectionHeight = 300;
    private double _cover = 25;
    private double _stirrupDiameter = 8;
    private List<SectionBar> _bars = [];
    private List<List<Point>> _outline;
    private List<List<Point>> _stirrupLoops;
    /// <summary>
    /// Each tie is a list of bar keys, and its position matches the child canvas at the same index
    /// in _tieCanvases.
    /// </summary>
    private List<List<string>> _ties = [];
    private readonly List<Canvas> _tieCanvases = [];
    private readonly Dictionary<string, Ellipse> _barShapes = [];
    /// <summary>
    /// Keys of the bars clicked so far in the current pick, in click order; the last one anchors
    /// the rubber band.
    /// </summary>
    private readonly List<string> _picked = [];

    /// <summary>
    /// Dashed line from the last picked bar to the cursor. It is null when no pick is in progress
    /// and after each rebuild, so MouseMove never moves a discarded line.
    /// </summary>
    private Line _rubberBand;
    /// <summary>
    /// Scale and offsets map millimetres to canvas pixels; Redraw recomputes them and ToCanvas
    /// reads them.
    /// </summary>
    private double _scale = 1;
    private double _offsetX;
    private double _offsetY;
    /// <summary>
    /// -1 means no tie is highlighted; the value is kept so Redraw can reapply the highlight to
    /// freshly built tie canvases.
    /// </summary>
    private int _highlightedTie = -1;

    private int _pickCount;
    /// <summary>
    /// Number of bars that make up one tie; 0 means picking is off.
    /// </summary>
    public int PickCount { get => _pickCount; private set => _pickCount = value; }

    private Action<List<string>> _tieCompleted;
    public event Action<List<string>> TieCompleted
    {
        add => _tieCompleted += value;
        remove => _tieCompleted -= value;
    }

    private Action _pickStateChanged;
    public event Action PickStateChanged
    {
        add => _pickStateChanged += value;
        remove => _pickStateChanged -= value;
    }

    public int PickedCount => _picked.Count;

    public RebarSectionCanvas()
    {
        Content = _canvas;
        // The control must be focusable for KeyDown to receive Escape and Backspace; a left click
        // gives it focus.
        Focusable = true;
        FocusVisualStyle = null;
        SizeChanged += (_, _) => Redraw();
        _canvas.MouseMove += (_, e) =>
        {
            if (_rubberBand is null)
                return;
            var p = e.GetPosition(_canvas);
            _rubberBand.X2 = p.X;
            _rubberBand.Y2 = p.Y;
        };
        _canvas.MouseLeftButtonDown += (_, _) => Focus();
        _canvas.MouseRightButtonDown += (_, e) =>
        {
            CancelPick();
            e.Handled = true;
        };
        // Escape cancels in two stages (see CancelPick), and Backspace undoes the last picked bar.
        KeyDown += (_, e) =>
        {
            if (e.Key == Key.Escape)
            {
                CancelPick();
                e.Handled = true;
            }
            else if (e.Key == Key.Back && _picked.Count > 0)
            {
                _picked.RemoveAt(_picked.Count - 1);
                Redraw();
                _pickStateChanged?.Invoke();
                e.Handled = true;
            }
        };
    }

    public void SetSection(double sectionWidthMm, double sectionHeightMm, double sectionCoverMm, double stirrupDiameterMm,
        IEnumerable<SectionBar> sectionBars, IEnumerable<IList<Point>> outlineMm = null, IEnumerable<IList<Point>> stirrupLoopsMm = null)
    {
        // Outline and stirrup loops are copied into new lists; null keeps the default rectangle
        // and the rounded stirrup.
        _outline = outlineMm?.Select(static a => a.ToList()).ToList();
        _stirrupLoops = stirrupLoopsMm?.Select(static a => a.ToList()).ToList();
        _sectionWidth = sectionWidthMm;
        _sectionHeight = sectionHeightMm;
        _cover = sectionCoverMm;
        _stirrupDiameter = stirrupDiameterMm;
        _bars = sectionBars.ToList();
        // Picked keys whose bars no longer exist are dropped, so a pick in progress survives a
        // section update.
        _picked.RemoveAll(a => _bars.All(b => b.Key != a));
        Redraw();
    }

    public void SetTies(IEnumerable<IEnumerable<string>> sectionTies)
    {
        _ties = sectionTies.Select(static a => a.ToList()).ToList();
        Redraw();
    }

    /// <summary>
    /// Starts picking, or stops it when count is 0; any earlier partial pick is discarded.
    /// </summary>
    public void StartPick(int count)
    {
        PickCount = count;
        _picked.Clear();
        Redraw();
        if (count > 0)
            Focus();
        _pickStateChanged?.Invoke();
    }

    /// <summary>
    /// An index outside the tie range, such as -1, leaves every tie unhighlighted. Only stroke
    /// colours change, so no Redraw is needed.
    /// </summary>
    public void HighlightTie(int index)
    {
        _highlightedTie = index;
        for (var i = 0; i < _tieCanvases.Count; i++)
            SetTieHighlight(_tieCanvases[i], i == _highlightedTie);
    }

    /// <summary>
    /// The first call clears the picked bars but stays in pick mode; a call with nothing picked
    /// leaves pick mode.
    /// </summary>
    private void CancelPick()
    {
        if (_picked.Any())
            _picked.Clear();
        else
            PickCount = 0;

        Redraw();
        _pickStateChanged?.Invoke();
    }

    /// <summary>
    /// a and b are millimetre coordinates, scaled and then offset so the section is centred.
    /// </summary>
    private Point ToCanvas(double a, double b)
    {
        return new Point(_offsetX + a * _scale, _offsetY + b * _scale);
    }

    private Point ToCanvas(Point point)
    {
        return ToCanvas(point.X, point.Y);
    }

    private Point BarCenter(SectionBar bar)
    {
        return ToCanvas(bar.X, bar.Y);
    }

    private void Redraw()
    {
        _canvas.Children.Clear();
        _barShapes.Clear();
        _tieCanvases.Clear();
        _rubberBand = null;
        // If the control is no larger than both margins, or the section size is not positive, the
        // canvas stays empty.
        var a = ActualWidth;
        var b = ActualHeight;
        if (a <= 2 * CanvasMargin || b <= 2 * CanvasMargin || _sectionWidth <= 0 || _sectionHeight <= 0)
            return;

        // Uniform scale that fits both dimensions: a 400×300 px control with a 300×300 mm section
        // gives min(364/300, 264/300) = 0.88, and offsets (400−264)/2 = 68 and (300−264)/2 = 18
        // centre it.
        _scale = Math.Min((a - 2 * CanvasMargin) / _sectionWidth, (b - 2 * CanvasMargin) / _sectionHeight);
        _offsetX = (a - _sectionWidth * _scale) / 2;
        _offsetY = (b - _sectionHeight * _scale) / 2;

        if (_outline is null)
        {
            var c = new Rectangle { Width = _sectionWidth * _scale, Height = _sectionHeight * _scale };
            c.Stroke = _drawer.blue;
            c.StrokeThickness = 1;
            c.Fill = _sectionFill;
            Canvas.SetLeft(c, _offsetX);
            Canvas.SetTop(c, _offsetY);
            _canvas.Children.Add(c);
        }
        else
        {
            var d = new Path { Data = BuildGeometry(_outline, true) };
            d.Stroke = _drawer.blue;
            d.StrokeThickness = 1;
            d.Fill = _sectionFill;
            _canvas.Children.Add(d);
        }

        if (_stirrupLoops is not null)
        {
            var e = new Path { Data = BuildGeometry(_stirrupLoops, false) };
            e.Stroke = _drawer.blue;
            e.StrokeThickness = 2;
            _canvas.Children.Add(e);
        }
        else
            DrawDefaultStirrup();

        DrawTiesAndBars();
    }

    private double BarSize(SectionBar a)
    {
        return Math.Max(MinBarSize, a.DiameterMm * _scale);
    }

    /// <summary>
    /// Each loop with at least two points becomes a closed figure. EvenOdd makes nested loops, such
    /// as openings inside the outline, render as holes. Stirrups pass filled false, so only their
    /// strokes show.
    /// </summary>
    private Geometry BuildGeometry(List<List<Point>> loops, bool filled)
    {
        var c = new PathGeometry { FillRule = FillRule.EvenOdd };
        foreach (var path in loops.Where(static p => p.Count > 1))
        {
            var d = new PathFigure { StartPoint = ToCanvas(path[0].X, path[0].Y), IsClosed = true, IsFilled = filled };
            d.Segments.Add(new PolyLineSegment(path.Skip(1).Select(ToCanvas), true));
            c.Figures.Add(d);
        }
        return c;
    }

    private void DrawDefaultStirrup()
    {
        // Inset from the outer face to the stirrup centreline: 25 mm cover plus half of an 8 mm
        // stirrup is 29 mm, or 25.52 px at scale 0.88. Width and height clamp at 0 when the inset
        // exceeds the section.
        var a = (_cover + _stirrupDiameter / 2) * _scale;
        var b = new Rectangle
        {
            Width = Math.Max(0, _sectionWidth * _scale - 2 * a),
            Height = Math.Max(0, _sectionHeight * _scale - 2 * a),
            Stroke = _drawer.blue,
            StrokeThickness = 2,
            RadiusX = 4,
            RadiusY = 4,
        };
        Canvas.SetLeft(b, _offsetX + a);
        Canvas.SetTop(b, _offsetY + a);
        _canvas.Children.Add(b);
    }

    private void DrawTiesAndBars()
    {
        // Bars that share a key collapse to the first one.
        var dictionary = _bars.GroupBy(static a => a.Key).ToDictionary(static a => a.Key, static a => a.First());
        // Ties are added before bars so the bars draw on top, and tie canvases ignore hit testing
        // so clicks reach the bars.
        for (var i = 0; i < _ties.Count; i++)
        {
            var canvas = new Canvas { IsHitTestVisible = false };
            var list = _ties[i].Where(dictionary.ContainsKey).Select(a => dictionary[a]).ToList();
            // A tie that names any missing bar still gets an empty canvas, which keeps tie indexes
            // aligned for HighlightTie.
            if (list.Count == _ties[i].Count)
                DrawTie(canvas, list);

            _canvas.Children.Add(canvas);
            _tieCanvases.Add(canvas);
            SetTieHighlight(canvas, i == _highlightedTie);
        }

        foreach (var item in dictionary.Values)
        {
            var size = BarSize(item);
            var point = ToCanvas(item.X, item.Y);
            var picked = _picked.Contains(item.Key);
            var ellipse = new Ellipse
            {
                Width = size,
                Height = size,
                Fill = picked ? _pickBrush : _drawer.yellow,
                Cursor = PickCount > 0 && !picked ? Cursors.Hand : null,
                Tag = item,
            };
            Canvas.SetLeft(ellipse, point.X - size / 2);
            Canvas.SetTop(ellipse, point.Y - size / 2);
            // While picking, only unpicked bars react: hovering turns them blue and a click adds
            // them.
            if (PickCount > 0 && !picked)
            {
                ellipse.MouseEnter += (_, _) => ellipse.Fill = _drawer.blue;
                ellipse.MouseLeave += (_, _) => ellipse.Fill = _drawer.yellow;
                ellipse.MouseLeftButtonDown += OnBarClicked;
            }

            _canvas.Children.Add(ellipse);
            _barShapes[item.Key] = ellipse;
        }

        // The rubber band starts at the most recently picked bar and follows the mouse through the
        // constructor's MouseMove handler.
        if (PickCount > 0 && _picked.Any() && dictionary.TryGetValue(_picked.Last(), out var value))
        {
            var p = ToCanvas(value.X, value.Y);
            var p2 = Mouse.GetPosition(_canvas);
            _rubberBand = new Line
            {
                X1 = p.X,
                Y1 = p.Y,
                X2 = p2.X,
                Y2 = p2.Y,
                Stroke = _pickBrush,
                StrokeThickness = 1.5,
                StrokeDashArray = [4, 3],
                IsHitTestVisible = false,
            };
            _canvas.Children.Add(_rubberBand);
        }
    }

    private void OnBarClicked(object a, MouseButtonEventArgs b)
    {
        b.Handled = true;
        Focus();
        var sectionBar = (SectionBar)((FrameworkElement)a).Tag;
        // Clicks are ignored when picking is off or when the bar is already in this tie.
        if (PickCount == 0 || _picked.Contains(sectionBar.Key))
            return;

        _picked.Add(sectionBar.Key);
        // Once enough bars are picked, a copy goes to TieCompleted and the pick list empties.
        // PickCount stays unchanged, so the next tie can start at once.
        if (_picked.Count >= PickCount)
        {
            var value = _picked.ToList();
            _picked.Clear();
            _tieCompleted?.Invoke(value);
        }

        Redraw();
        _pickStateChanged?.Invoke();
    }

    private void DrawTie(Canvas a, List<SectionBar> b)
    {
        var list = b.Select(BarCenter).ToList();
        var d = b.Max(BarSize);
        // Hook length comes from the largest bar size, clamped to 8–15 px: a 14.08 px bar gives
        // 21.12, which clamps to 15.
        var d2 = Math.Max(8, Math.Min(15, d * 1.5));
        // The number of bars chooses the tie shape, and only 2, 3 or 4 bars draw anything.
        switch (list.Count)
        {
            case 2:
                _drawer.DrawCStirrupHook(a, list[0].X, list[0].Y, list[1].X, list[1].Y, d, 2, d2);
                break;
            case 3:
                _drawer.DrawTriagleStirrupHook(a, list[0].X, list[0].Y, list[1].X, list[1].Y, list[2].X, list[2].Y, d, 2, d2);
                break;
            case 4:
                _drawer.DrawRectangleStirrupHook(a, list[0].X, list[0].Y, list[1].X, list[1].Y, list[2].X, list[2].Y, list[3].X, list[3].Y, d, 2, d2);
                break;
        }
    }

    private void SetTieHighlight(Canvas tieCanvas, bool highlighted)
    {
        Brush brush = highlighted ? _pickBrush : _drawer.blue;
        foreach (var shape in tieCanvas.Children.OfType<Shape>())
        {
            shape.Stroke = brush;
            shape.StrokeThickness = highlighted ? 3 : 2;
        }
    }

    private static Brush CreateBrush(Color a)
    {
        var solidColorBrush = new SolidColorBrush(a);
        // A frozen brush is immutable, so one instance can be shared by all shapes.
        solidColorBrush.Freeze();
        return solidColorBrush;
    }
}
