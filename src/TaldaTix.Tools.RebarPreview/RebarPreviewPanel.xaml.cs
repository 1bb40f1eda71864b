using HelixToolkit.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace TaldaTix.Tools.RebarPreview
{
    /// <summary>
    /// Hosts the 3D bar viewport plus a legend, and (optionally) regenerates itself from
    /// a caller-supplied scene builder whenever the panel is loaded or its inputs change.
    ///
    /// It knows nothing about shape dialogs: each tool sets <see cref="BuildPreview"/> to a closure
    /// that reads its own view-model and returns a scene, then calls <see cref="WatchInputs"/>.
    /// </summary>
    public partial class RebarPreviewPanel : UserControl
    {
        private const string BackgroundBrushKey = "RebarPreviewBackground";

        private readonly DispatcherTimer _debounce;
        private bool _fitted;
        private readonly Dictionary<Model3D, object> _pickable = new Dictionary<Model3D, object>();

        public Func<Model3DGroup> BuildPreview { get; set; }

        public RebarPreviewPanel()
        {
            InitializeComponent();

            viewport.RotateGesture = new MouseGesture(MouseAction.LeftClick);
            viewport.PanGesture = new MouseGesture(MouseAction.RightClick);

            _debounce = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(350) };
            _debounce.Tick += (_, __) => { _debounce.Stop(); Refresh(); };

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (TryFindResource(BackgroundBrushKey) is Brush)
            {
                viewport.SetResourceReference(Control.BackgroundProperty, BackgroundBrushKey);
            }
            else
            {
                viewport.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
                legendBorder.Background = new SolidColorBrush(Color.FromArgb(204, 255, 255, 255));
            }
            Refresh();
        }

        public void SetTexts(string title, string caption)
        {
            hintText.Text = title;
            footerText.Text = caption;
        }

        public void SetLegend(IEnumerable<(PreviewBarKind Kind, string Label)> items)
            => SetLegend(items.Select(i => (RebarPreviewBuilder.ColorOf(i.Kind), i.Label)));

        public void SetLegend(IEnumerable<(Color Color, string Label)> items)
        {
            legend.ItemsSource = items.Select(i =>
            {
                var brush = new SolidColorBrush(i.Color);
                brush.Freeze();
                return new LegendItem { Brush = brush, Label = i.Label };
            }).ToList();
        }

        public class LegendItem
        {
            public Brush Brush { get; set; }
            public string Label { get; set; }
        }

        /// <summary>Raised on a single left click, with the item the 3D hit test landed on.</summary>
        public event Action<object> ItemClicked;

        /// <summary>Raised whenever the item under the cursor changes (including to null).</summary>
        public event Action<object> ItemHovered;

        /// <summary>
        /// Shows a scene and the object behind each of its pickable models.
        /// </summary>
        public void ShowScene(Model3DGroup scene, IDictionary<Model3D, object> pickable, bool zoomToFit)
        {
            _pickable.Clear();
            if (pickable != null)
            {
                foreach (var kv in pickable)
                    _pickable[kv.Key] = kv.Value;
            }
            if (_pickable.Count > 0)
                HookInput();
            sceneVisual.Content = scene;
            if (zoomToFit || !_fitted)
            {
                _fitted = true;
                viewport.ZoomExtents();
            }
        }

        private bool _inputHooked;
        private object _hovered;
        private Point? _pressedAt;

        private void HookInput()
        {
            if (_inputHooked)
                return;
            _inputHooked = true;

            viewport.PreviewMouseLeftButtonDown += (_, e) => _pressedAt = e.GetPosition(viewport.Viewport);
            viewport.PreviewMouseLeftButtonUp += (_, e) =>
            {
                var at = e.GetPosition(viewport.Viewport);
                // a drag and a click are the same gesture for ray tracing, so work out which it was here
                bool clicked = _pressedAt != null && (at - _pressedAt.Value).Length <= 4;
                _pressedAt = null;
                if (!clicked)
                    return;
                if (Pick(at) is object item)
                    ItemClicked?.Invoke(item);
            };
            viewport.MouseMove += (_, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
                    return;
                SetHovered(Pick(e.GetPosition(viewport.Viewport)));
            };
            viewport.MouseLeave += (_, __) => SetHovered(null);
        }

        private void SetHovered(object item)
        {
            if (Equals(item, _hovered))
                return;
            _hovered = item;
            viewport.Cursor = item != null ? Cursors.Hand : null;
            ItemHovered?.Invoke(item);
        }

        private object Pick(Point at)
        {
            if (_pickable.Count == 0)
                return null;
            object found = null;
            VisualTreeHelper.HitTest(viewport.Viewport,
                null,
                r =>
                {
                    if (r is RayMeshGeometry3DHitTestResult ray
                        && ray.ModelHit != null
                        && _pickable.TryGetValue(ray.ModelHit, out var item))
                    {
                        found = item;
                        return HitTestResultBehavior.Stop;
                    }
                    return HitTestResultBehavior.Continue;
                },
                new PointHitTestParameters(at));
            return found;
        }

        /// <summary>
        /// Hooks the given root so that any change to its toggles, text boxes or selectors
        /// triggers a preview refresh.
        /// </summary>
        public void WatchInputs(UIElement root)
        {
            root.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler((_, __) => QueueRefresh()));
            root.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler((_, __) => QueueRefresh()));
            root.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((_, __) => QueueRefresh()));
            root.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler((_, __) => QueueRefresh()));
        }

        public void QueueRefresh()
        {
            if (!IsLoaded) return;
            _debounce.Stop();
            _debounce.Start();
        }

        public void Refresh()
        {
            if (BuildPreview == null) return;
            Model3DGroup group;
            try { group = BuildPreview(); }
            catch (Exception) { return; }   // never let a preview exception crash the form
            if (group == null) return;
            sceneVisual.Content = group;
            if (!_fitted)
            {
                _fitted = true;
                viewport.ZoomExtents();
            }
        }
    }
}
