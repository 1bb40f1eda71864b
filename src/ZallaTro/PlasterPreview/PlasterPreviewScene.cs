/*
 * Turns plaster candidates, each a flat list of triangle corners, into one WPF 3D group together
 * with an optional translucent context mesh. All points are shifted to the shared bounding-box
 * center and converted from feet to millimetres. Each candidate gets its own model, registered
 * under its Key in Pickables so hit-tests can map back to a candidate. Paint then recolors those
 * models by swapping among shared frozen materials.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Color = System.Windows.Media.Color;
using Material = System.Windows.Media.Media3D.Material;

namespace TaldaTix.Tools.PlasterPreview
{
    /// <summary>
    /// Triangles is read three points at a time, as AddQuad writes it and BuildMesh indexes it.
    /// </summary>
    public class PlasterCandidate
    {
        public string Key { get; set; }
        public string Group { get; set; }
        public string Label { get; set; }
        public List<XYZ> Triangles { get; set; }
    }

    /// <summary>
    /// Builds a centered, shared-material WPF scene from plaster candidates.
    /// </summary>
    public class PlasterPreviewScene
    {
        public static readonly Color KeptColor = Color.FromRgb(0x00, 0xAD, 0xB5);
        /// <summary>
        /// Left-out uses alpha 70 of 255 and context alpha 40, so both draw translucent.
        /// </summary>
        public static readonly Color LeftOutColor = Color.FromArgb(70, 0x9A, 0xA4, 0xA6);
        public static readonly Color HoverColor = Color.FromRgb(0xFF, 0xC1, 0x07);
        public static readonly Color ContextColor = Color.FromArgb(40, 0x96, 0x96, 0x96);

        private const double FtToMm = 304.8;

        /// <summary>
        /// Every model reuses these frozen instances, which lets Paint detect an unchanged color by
        /// reference comparison.
        /// </summary>
        private static readonly Material KeptMaterial = Create(KeptColor);
        private static readonly Material LeftOutMaterial = Create(LeftOutColor);
        private static readonly Material HoverMaterial = Create(HoverColor);
        private static readonly Material ContextMaterial = Create(ContextColor);

        private readonly Dictionary<string, GeometryModel3D> models = new Dictionary<string, GeometryModel3D>();
        private readonly Model3DGroup group = new Model3DGroup();
        /// <summary>
        /// Only candidate models are registered here, so the context mesh cannot be picked.
        /// </summary>
        private readonly Dictionary<Model3D, object> pickables = new Dictionary<Model3D, object>();

        public Model3DGroup Group { get { return group; } }
        public Dictionary<Model3D, object> Pickables { get { return pickables; } }

        public PlasterPreviewScene(IList<PlasterCandidate> candidates, IList<XYZ> context)
        {
            // The center is the midpoint of the axis-aligned bounding box of all points; X ranging
            // from 2 to 10 gives 6. With no points the origin is used.
            var all = candidates.SelectMany(c => c.Triangles).Concat(context);
            XYZ center = all.Any()
                ? new XYZ((all.Min(point => point.X) + all.Max(point => point.X)) / 2,
                          (all.Min(point => point.Y) + all.Max(point => point.Y)) / 2,
                          (all.Min(point => point.Z) + all.Max(point => point.Z)) / 2)
                : XYZ.Zero;

            foreach (PlasterCandidate candidate in candidates)
            {
                // Front and back share one material, so faces show whichever way they are wound.
                var model = new GeometryModel3D(BuildMesh(candidate.Triangles, center), KeptMaterial) { BackMaterial = KeptMaterial };
                models[candidate.Key] = model;
                Pickables[model] = candidate.Key;
                Group.Children.Add(model);
            }

            if (context.Count > 0)
            {
                // All context triangles go into a single model.
                Group.Children.Add(new GeometryModel3D(BuildMesh(context, center), ContextMaterial) { BackMaterial = ContextMaterial });
            }
        }

        /// <summary>
        /// Left-out stays translucent gray until its stable key is hovered.
        /// </summary>
        public void Paint(ICollection<string> leftOut, string hoveredKey)
        {
            foreach (var pair in models)
            {
                // Hover takes precedence over the left-out state, so a hovered left-out candidate
                // shows the hover color.
                Material material = pair.Key == hoveredKey
                    ? HoverMaterial
                    : (leftOut.Contains(pair.Key) ? LeftOutMaterial : KeptMaterial);
                if (pair.Value.Material != material)
                {
                    pair.Value.Material = material;
                    pair.Value.BackMaterial = material;
                }
            }
        }

        /// <summary>
        /// The quad a-b-c-d is split along the diagonal a-c into triangles (a,b,c) and (a,c,d); the
        /// points must follow the quad's perimeter in order.
        /// </summary>
        public static void AddQuad(List<XYZ> triangles, XYZ a, XYZ b, XYZ c, XYZ d)
        {
            triangles.Add(a);
            triangles.Add(b);
            triangles.Add(c);
            triangles.Add(a);
            triangles.Add(c);
            triangles.Add(d);
        }

        private static MeshGeometry3D BuildMesh(IList<XYZ> triangles, XYZ center)
        {
            var mesh = new MeshGeometry3D();
            foreach (XYZ point in triangles)
            {
                mesh.Positions.Add(new Point3D(
                    (point.X - center.X) * FtToMm,
                    (point.Y - center.Y) * FtToMm,
                    (point.Z - center.Z) * FtToMm));
            }
            // Each corner gets its own index, 0 to n-1, so no vertex is shared between triangles.
            for (int i = 0; i < triangles.Count; i++) mesh.TriangleIndices.Add(i);
            mesh.Freeze();
            return mesh;
        }

        /// <summary>
        /// Freezing the brush and the material lets these static instances be shared across every
        /// model.
        /// </summary>
        private static Material Create(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            var material = new DiffuseMaterial(brush);
            material.Freeze();
            return material;
        }
    }
}
