// Stand-in for the Helix Toolkit 3-D viewport (a renderer): a Viewport3D inside a control, with the
// camera placed to see the whole scene. Mouse rotation and panning are not rebuilt: the gestures are kept only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    [ContentProperty("Children")]
    public class HelixViewport3D : ContentControl
    {
        public HelixViewport3D()
        {
            Viewport = new Viewport3D { Camera = new PerspectiveCamera { FieldOfView = 45 } };
            Content = Viewport;
            Loaded += (_, __) => { if (ZoomExtentsWhenLoaded) ZoomExtents(); };
        }

        public Viewport3D Viewport { get; }

        public Visual3DCollection Children => Viewport.Children;

        public bool ZoomExtentsWhenLoaded { get; set; }

        /// <summary>
        /// Both gestures are only stored here; Helix turns and pans the camera with them, but this
        /// stub never reads them.
        /// </summary>
        public MouseGesture RotateGesture { get; set; }

        public MouseGesture PanGesture { get; set; }

        /// <summary>Places the camera so that the bounds of every visual fit the view.</summary>
        public void ZoomExtents()
        {
            Rect3D bounds = Rect3D.Empty;
            foreach (Visual3D visual in Children)
            {
                if (visual is ModelVisual3D model)
                {
                    Rect3D b = VisualTreeHelperBounds(model);
                    if (!b.IsEmpty) bounds.Union(b);
                }
            }
            if (bounds.IsEmpty || Viewport.Camera is not PerspectiveCamera camera) return;
            Point3D center = new Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
            double radius = Math.Max(1e-6, Math.Sqrt(bounds.SizeX * bounds.SizeX + bounds.SizeY * bounds.SizeY + bounds.SizeZ * bounds.SizeZ) / 2);
            double distance = radius / Math.Sin(camera.FieldOfView * Math.PI / 360);
            Vector3D look = new Vector3D(-1, 1, -1);
            look.Normalize();
            camera.Position = center - look * distance;
            camera.LookDirection = look * distance;
            camera.UpDirection = new Vector3D(0, 0, 1);
        }

        private static Rect3D VisualTreeHelperBounds(ModelVisual3D visual)
        {
            Rect3D bounds = visual.Content?.Bounds ?? Rect3D.Empty;
            foreach (Visual3D child in visual.Children)
            {
                if (child is ModelVisual3D m)
                {
                    Rect3D b = VisualTreeHelperBounds(m);
                    if (!b.IsEmpty) bounds.Union(b);
                }
            }
            return bounds;
        }
    }

    /// <summary>Stand-in for Helix's default lights: an ambient light and two directional ones.</summary>
    public class DefaultLights : ModelVisual3D
    {
        public DefaultLights()
        {
            Model3DGroup group = new Model3DGroup();
            group.Children.Add(new AmbientLight(System.Windows.Media.Color.FromRgb(80, 80, 80)));
            group.Children.Add(new DirectionalLight(System.Windows.Media.Colors.White, new Vector3D(-1, -1, -1)));
            group.Children.Add(new DirectionalLight(System.Windows.Media.Color.FromRgb(120, 120, 120), new Vector3D(1, 1, -0.5)));
            Content = group;
        }
    }
}
