// Stand-in for the Helix Toolkit mesh builder: builds real triangle meshes for the shapes the project adds.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class MeshBuilder
    {
        private readonly Point3DCollection positions = new Point3DCollection();
        private readonly Int32Collection triangleIndices = new Int32Collection();

        public MeshBuilder() { }

        /// <summary>
        /// These flags, like the parameterless constructor's defaults, change nothing here: this
        /// stub never builds normals or texture coordinates. Helix Toolkit's MeshBuilder creates
        /// them when asked and puts them into the mesh that ToMesh returns.
        /// </summary>
        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates, bool tangentSpace = false) { }

        public Point3DCollection Positions => positions;

        public Int32Collection TriangleIndices => triangleIndices;

        public void AddTriangle(Point3D p0, Point3D p1, Point3D p2)
        {
            int i = positions.Count;
            positions.Add(p0); positions.Add(p1); positions.Add(p2);
            triangleIndices.Add(i); triangleIndices.Add(i + 1); triangleIndices.Add(i + 2);
        }

        public void AddQuad(Point3D p0, Point3D p1, Point3D p2, Point3D p3)
        {
            AddTriangle(p0, p1, p2);
            AddTriangle(p2, p3, p0);
        }

        /// <summary>An axis-aligned box centred on <paramref name="center"/>.</summary>
        public void AddBox(Point3D center, double xlength, double ylength, double zlength)
        {
            double x = xlength / 2, y = ylength / 2, z = zlength / 2;
            Point3D P(double sx, double sy, double sz) => new Point3D(center.X + sx * x, center.Y + sy * y, center.Z + sz * z);
            AddQuad(P(-1, -1, -1), P(-1, 1, -1), P(1, 1, -1), P(1, -1, -1));
            AddQuad(P(-1, -1, 1), P(1, -1, 1), P(1, 1, 1), P(-1, 1, 1));
            AddQuad(P(-1, -1, -1), P(1, -1, -1), P(1, -1, 1), P(-1, -1, 1));
            AddQuad(P(1, 1, -1), P(-1, 1, -1), P(-1, 1, 1), P(1, 1, 1));
            AddQuad(P(-1, 1, -1), P(-1, -1, -1), P(-1, -1, 1), P(-1, 1, 1));
            AddQuad(P(1, -1, -1), P(1, 1, -1), P(1, 1, 1), P(1, -1, 1));
        }

        /// <summary>A closed cylinder from <paramref name="p1"/> to <paramref name="p2"/>.</summary>
        public void AddCylinder(Point3D p1, Point3D p2, double diameter, int thetaDiv = 32)
        {
            Vector3D axis = p2 - p1;
            if (axis.Length < 1e-12) return;
            axis.Normalize();
            Vector3D u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            Vector3D v = Vector3D.CrossProduct(axis, u);
            double r = diameter / 2;
            for (int i = 0; i < thetaDiv; i++)
            {
                double a0 = 2 * Math.PI * i / thetaDiv, a1 = 2 * Math.PI * (i + 1) / thetaDiv;
                Vector3D d0 = r * (Math.Cos(a0) * u + Math.Sin(a0) * v), d1 = r * (Math.Cos(a1) * u + Math.Sin(a1) * v);
                AddQuad(p1 + d0, p1 + d1, p2 + d1, p2 + d0);
                AddTriangle(p1, p1 + d1, p1 + d0);
                AddTriangle(p2, p2 + d0, p2 + d1);
            }
        }

        public MeshGeometry3D ToMesh(bool freeze = false)
        {
            MeshGeometry3D mesh = new MeshGeometry3D { Positions = positions.Clone(), TriangleIndices = triangleIndices.Clone() };
            if (freeze) mesh.Freeze();
            return mesh;
        }
    }
}
