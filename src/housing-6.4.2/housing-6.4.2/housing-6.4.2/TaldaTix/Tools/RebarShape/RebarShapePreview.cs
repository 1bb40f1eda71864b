/*
 * Builds a WPF 3D preview from Revit host elements and bar polylines. GetHostScene triangulates
 * every face of the hosts' solids into a flat vertex list and finds the centre of its bounding
 * box. Build moves that centre to the origin and converts feet to millimetres. It draws each bar
 * kind as one mesh of six-sided tubes in its palette color, then adds the host triangles as a
 * translucent two-sided shell. Build expects the scene made by GetHostScene, because the shell
 * reads the vertex list three points at a time as triangles.
 */
using Autodesk.Revit.DB;
using TaldaTix.Tools.MeshRebar;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Color = System.Windows.Media.Color;
using Material = System.Windows.Media.Media3D.Material;

namespace TaldaTix.Tools.RebarPreview
{
    /// <summary>
    /// A bar to preview with its 3D geometry.
    /// </summary>
    public class PreviewBar
    {
        /// <summary>
        /// Kind picks both the palette color and the mesh the bar is merged into.
        /// </summary>
        public PreviewBarKind Kind { get; set; }
        /// <summary>
        /// Points form a polyline in Revit feet, and each consecutive pair becomes one tube
        /// segment, so fewer than two points draws nothing.
        /// </summary>
        public List<XYZ> Points { get; set; }
        /// <summary>
        /// The value is converted to millimetres, raised to the minimum tube size and passed to
        /// AddCylinder as the tube size.
        /// </summary>
        public double Diameter { get; set; }
    }

    public static class RebarPreviewBuilder
    {
        // Revit feet -> millimetres.
        private const double FeetToMm = 304.8;

        /// <summary>
        /// Several kinds share a color, and a kind missing from this table makes ColorOf and Build
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<PreviewBarKind, Color> Palette = new()
        {
            { PreviewBarKind.Layer1Major, Color.FromRgb(220, 60, 60) },
            { PreviewBarKind.Layer1Minor, Color.FromRgb(240, 150, 40) },
            { PreviewBarKind.Layer2Major, Color.FromRgb(40, 110, 220) },
            { PreviewBarKind.Layer2Minor, Color.FromRgb(40, 170, 170) },
            { PreviewBarKind.EdgeBar, Color.FromRgb(150, 70, 200) },
            { PreviewBarKind.MainBar, Color.FromRgb(220, 60, 60) },
            { PreviewBarKind.Stirrup, Color.FromRgb(40, 110, 220) },
            { PreviewBarKind.OpeningUBar, Color.FromRgb(210, 50, 160) },
            { PreviewBarKind.OpeningMainBar, Color.FromRgb(30, 150, 60) },
            { PreviewBarKind.OpeningDiagonal, Color.FromRgb(140, 90, 30) },
            { PreviewBarKind.MainRound, Color.FromRgb(220, 60, 60) },
            { PreviewBarKind.MainSquare, Color.FromRgb(40, 110, 220) },
        };

        public static Color ColorOf(PreviewBarKind kind) => Palette[kind];

        /// <summary>
        /// Triangles of the host faces plus the center of their bounding box.
        /// </summary>
        public static HostScene GetHostScene(System.Collections.Generic.IEnumerable<Element> hosts)
        {
            var triangles = new List<XYZ>();

            foreach (var host in hosts)
            {
                // Fine detail level asks Revit for the fullest geometry of each host.
                var option = new Options { DetailLevel = ViewDetailLevel.Fine };

                foreach (var solid in MeshRebarBuilder.GetSolids(host.get_Geometry(option)))
                {
                    foreach (var obj in solid.Faces)
                    {
                        var face = (Face)obj;
                        // Triangulate handles planar and curved faces alike.
                        var mesh = face.Triangulate();

                        // Three vertices are appended per triangle in order, so the list length is
                        // always a multiple of three, which the shell in Build relies on.
                        for (int index = 0; index < mesh.NumTriangles; index++)
                        {
                            var triangle = mesh.get_Triangle(index);
                            triangles.Add(triangle.get_Vertex(0));
                            triangles.Add(triangle.get_Vertex(1));
                            triangles.Add(triangle.get_Vertex(2));
                        }
                    }
                }
            }

            // This is the bounding box centre, not the mean of the points: X from 0 to 10 gives 5.
            // With no triangles the origin falls back to XYZ.Zero.
            XYZ origin = triangles.Any()
                ? new XYZ((triangles.Min(p => p.X) + triangles.Max(p => p.X)) / 2,
                          (triangles.Min(p => p.Y) + triangles.Max(p => p.Y)) / 2,
                          (triangles.Min(p => p.Z) + triangles.Max(p => p.Z)) / 2)
                : XYZ.Zero;

            return new HostScene { Triangles = triangles, Origin = origin };
        }

        /// <summary>
        /// Builds a 3D model: colored bars plus a translucent host cage, all in a millimetre
        /// frame centered on the host.
        /// </summary>
        public static Model3DGroup Build(HostScene scene, IList<PreviewBar> bars)
        {
            var triangles = scene.Triangles;
            var origin = scene.Origin;

            // The point is shifted by the scene origin and then scaled, so (6,0,0) with origin
            // (5,0,0) maps to (304.8,0,0).
            Point3D ToWorld(XYZ point) => new(
                (point.X - origin.X) * FeetToMm,
                (point.Y - origin.Y) * FeetToMm,
                (point.Z - origin.Z) * FeetToMm);

            var group = new Model3DGroup();

            // Minimum tube radius relative to the host size keeps thin bars visible.
            double minTubeRadius = triangles.Any()
                ? System.Math.Max(
                    System.Math.Max(triangles.Max(p => p.X) - triangles.Min(p => p.X),
                                    triangles.Max(p => p.Y) - triangles.Min(p => p.Y)),
                    triangles.Max(p => p.Z) - triangles.Min(p => p.Z)) * FeetToMm / 1500
                : 0;

            // Grouping by kind gives one mesh, and so one GeometryModel3D, per color.
            foreach (var group1 in bars.GroupBy(bar => bar.Kind))
            {
                var builder = new HelixToolkit.Wpf.MeshBuilder();

                foreach (var bar in group1)
                {
                    // For example, a host whose largest extent is 30 ft gives a floor of 30 ×
                    // 304.8 / 1500 ≈ 6.1 mm, so a 12 mm bar keeps 12 mm while a 4 mm bar is drawn
                    // at 6.1 mm.
                    double radius = System.Math.Max(bar.Diameter * FeetToMm, minTubeRadius);

                    for (int index = 0; index + 1 < bar.Points.Count; index++)
                        builder.AddCylinder(ToWorld(bar.Points[index]), ToWorld(bar.Points[index + 1]), radius, 6);
                }

                group.Children.Add(new GeometryModel3D(builder.ToMesh(), MaterialOf(Palette[group1.Key])));
            }

            // The shell shares no vertices: position i is used once at index i, and each group of
            // three indices forms one face.
            var cage = new MeshGeometry3D();

            foreach (var point in triangles)
                cage.Positions.Add(ToWorld(point));

            for (int index = 0; index < triangles.Count; index++)
                cage.TriangleIndices.Add(index);

            // An alpha of 55 out of 255 makes the grey host mostly see-through, so bars inside it
            // stay visible.
            var fill = MaterialOf(Color.FromArgb(55, 150, 150, 150));
            // Using the same material on the back faces keeps the shell visible whichever way a
            // triangle is wound or viewed.
            group.Children.Add(new GeometryModel3D(cage, fill) { BackMaterial = fill });

            return group;
        }

        private static Material MaterialOf(Color color)
        {
            var brush = new SolidColorBrush(color);
            // A frozen brush is immutable, so WPF can share it and skip change tracking.
            brush.Freeze();
            return new DiffuseMaterial(brush);
        }

        /// <summary>
        /// Triangles holds vertex triples in Revit feet, and Origin is their bounding box centre,
        /// which Build uses as the preview origin.
        /// </summary>
        public class HostScene
        {
            public List<XYZ> Triangles { get; set; }
            public XYZ Origin { get; set; }
        }
    }
}
