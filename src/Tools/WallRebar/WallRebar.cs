/*
 * Reinforces basic walls with rebar meshes. The overrides give the mesh-rebar base command its
 * wall kind, category, label, error code and host filter. Reinforce asks MeshRebarBuilder for the
 * wall's faces, passing the face filter built by IsLocationAxisFace. It then builds one mesh per
 * outer loop of each planar main face and one curved mesh per cylindrical face. When edge bars are
 * enabled, it places U-bars at both wall ends. CreateEdgeBars sizes the U-bars from the wall
 * width, covers and bounding-box height, and uses TryGetSurface to snap each end point onto a
 * face; problems that do not stop the run come back as warning strings.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.MeshRebar.Model;
using System;
using System.Linq;

namespace TaldaTix.Tools.WallRebar
{
    /// <summary>
    /// Rebar meshes in a basic wall (see MeshRebarCommandBase).
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class WallRebar : MeshRebarCommandBase
    {
        protected override MeshRebarKind Kind => MeshRebarKind.Wall;

        protected override Autodesk.Revit.DB.BuiltInCategory Category => Autodesk.Revit.DB.BuiltInCategory.OST_Walls;

        protected override string ElementsLabel => LanguageModel.Instance.ToolForm.ElementSelectionForm.Walls;

        protected override RevitCommandErrorCode SelectBeforeRunError => RevitCommandErrorCode.SELECT_WALL_BEFORE_RUN;

        /// <summary>
        /// Host filter: basic walls whose location curve is a line or an arc.
        /// </summary>
        protected override bool IsSupportedHost(Autodesk.Revit.DB.Element element)
        {
            // A missing location, or one that is not a LocationCurve, yields null here, so the
            // type checks below reject the element instead of throwing.
            var locationCurve = (element.Location as Autodesk.Revit.DB.LocationCurve)?.Curve;

            // Any wall kind other than Basic is rejected, and so is any curve type other than a
            // line or an arc.
            return element is Autodesk.Revit.DB.Wall wall
                && wall.WallType.Kind == Autodesk.Revit.DB.WallKind.Basic
                && (locationCurve is Autodesk.Revit.DB.Line || locationCurve is Autodesk.Revit.DB.Arc);
        }

        protected override System.Collections.Generic.IEnumerable<string> Reinforce(
            MeshRebarBuilder builder,
            MeshRebarSettings settings,
            Autodesk.Revit.DB.Element host)
        {
            var form = LanguageModel.Instance.ToolForm.MeshRebarForm;
            var wall = (Autodesk.Revit.DB.Wall)host;

            // The result is used as three parts: planar faces, curved faces and a count of
            // unsupported faces.
            var faces = MeshRebarBuilder.GetHostFaces(wall, IsLocationAxisFace(wall));
            // Each planar face gives one (face, loop) pair per outer loop, so a face with two
            // outer loops gets two separate meshes.
            var mainFaces = faces.Planar
                .SelectMany(face => MeshRebarBuilder.GetOuterLoops(face).Select(loop => (Face: face, Loop: loop)))
                .ToList();

            // Work goes on if only curved faces exist; the exception is raised only when both
            // lists are empty.
            if (!mainFaces.Any() && !faces.Curved.Any())
                throw new InvalidOperationException(form.HostFaceNotFound);

            var warnings = new System.Collections.Generic.List<string>();

            if (faces.UnsupportedCount > 0)
                warnings.Add(string.Format(form.NonPlanarFacesSkipped, faces.UnsupportedCount));

            // Главная сетка — по отдельности на каждом наружном контуре плоской грани.
            foreach (var (Face, Loop) in mainFaces)
            {
                // The mesh direction is world Z projected onto the face plane, which for a
                // vertical face is Z itself; when ProjectOnPlane returns null, world Z is used
                // unchanged.
                var projected = MeshRebarBuilder.ProjectOnPlane(
                    Autodesk.Revit.DB.XYZ.BasisZ, Face.FaceNormal) ?? Autodesk.Revit.DB.XYZ.BasisZ;

                builder.CreateMesh(wall, Loop.ToList(), projected, Face);
            }

            // Сетки на цилиндрических гранях.
            var coverExt = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_EXTERIOR);
            // Both covers go, with the full wall width, to every curved mesh.
            var coverInt = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_INTERIOR);
            var coverOther = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_OTHER);

            // The lambda returns true when a frame's TangentU is at least as aligned with world Z
            // as TangentV; for example, |U·Z| = 1 and |V·Z| = 0 gives true, and a tie also gives
            // true.
            foreach (var curved in faces.Curved)
                builder.CreateCurvedMesh(wall, curved, wall.Width, coverExt, coverInt, coverOther,
                    frame => Math.Abs(frame.TangentU.DotProduct(Autodesk.Revit.DB.XYZ.BasisZ))
                        >= Math.Abs(frame.TangentV.DotProduct(Autodesk.Revit.DB.XYZ.BasisZ)));

            // U-бары на торцах стены.
            if (settings.EdgeBarsActive)
            {
                // The empty check earlier guarantees that either mainFaces or faces.Curved has an
                // entry, so First() cannot throw here. The `as Face` gives both operands of ?? the
                // same type.
                var edgeFace = mainFaces.Select(x => x.Face).FirstOrDefault()
                    as Autodesk.Revit.DB.Face ?? faces.Curved.First();

                // Ends where no surface point is found, or where CreateUBars fails, are counted
                // rather than aborting the wall.
                var skipped = CreateEdgeBars(builder, wall, edgeFace);

                if (skipped > 0)
                    warnings.Add(string.Format(form.EdgeBarsSkipped, skipped));
            }

            return warnings;
        }

        /// <summary>
        /// Filter of the main faces: for a straight wall, planar faces facing along the wall orientation;
        /// for an arc wall, vertical cylindrical faces on the side the orientation points to.
        /// </summary>
        private static Func<Autodesk.Revit.DB.Face, Autodesk.Revit.DB.XYZ, Autodesk.Revit.DB.XYZ, bool> IsLocationAxisFace(Autodesk.Revit.DB.Wall wall)
        {
            // The cast needs a LocationCurve; IsSupportedHost admits only walls with a line or arc
            // location curve.
            var curve = ((Autodesk.Revit.DB.LocationCurve)wall.Location).Curve;
            var orientation = wall.Orientation;

            if (curve is Autodesk.Revit.DB.Arc arc)
            {
                var axis = Autodesk.Revit.DB.XYZ.BasisZ;
                // The reference direction is the radial through the arc midpoint (normalized
                // parameter 0.5). If the orientation points against it, sign becomes −1 so the
                // opposite-facing side is matched. A null radial keeps sign at 1.
                var middleRadial = MeshRebarBuilder.Radial(arc.Center, axis, arc.Evaluate(0.5, true));
                var sign = middleRadial != null && middleRadial.DotProduct(orientation) < 0 ? -1.0 : 1.0;

                return (face, normal, point) =>
                {
                    // Faces that are not cylindrical, or whose normal has |Z| above 0.1 (not near
                    // vertical), are rejected.
                    if (!(face is Autodesk.Revit.DB.CylindricalFace) || Math.Abs(normal.Z) > 0.1)
                        return false;

                    var radial = MeshRebarBuilder.Radial(arc.Center, axis, point);
                    // The face matches when its normal, multiplied by sign, has a dot product
                    // above 0.9 with the local radial, which is within about 26 degrees for unit
                    // vectors.
                    return radial != null && sign * normal.DotProduct(radial) > 0.9;
                };
            }

            // For a straight wall, only the planar face whose normal nearly matches the
            // orientation passes; the opposite face, with a dot product near −1, fails.
            return (face, normal, point) => face is Autodesk.Revit.DB.PlanarFace && normal.DotProduct(orientation) > 0.9;
        }

        /// <summary>
        /// U-bars at both ends of the wall. Returns the number of ends that were skipped.
        /// </summary>
        private static int CreateEdgeBars(MeshRebarBuilder builder, Autodesk.Revit.DB.Wall wall, Autodesk.Revit.DB.Face face)
        {
            var curve = ((Autodesk.Revit.DB.LocationCurve)wall.Location).Curve;
            // A null view gives the model bounding box, whose Z extent sets the bar height and
            // base.
            var bb = wall.get_BoundingBox(null);

            var wallWidth = wall.Width;
            var coverExt = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_EXTERIOR);
            var coverInt = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_INTERIOR);
            var coverOther = RebarHostUtils.GetCover(wall, Autodesk.Revit.DB.BuiltInParameter.CLEAR_COVER_OTHER);
            // Across the wall, the U-bar spans the width minus both face covers minus one
            // diameter; e.g. 0.8 − 0.1 − 0.1 − 0.05 = 0.55. Vertically, it spans the box height
            // minus twice the other cover; e.g. 10 − 2·0.1 = 9.8.
            var diam = builder.EdgeBarDiameter;

            // Длина U-бара поперёк стены = толщина между защитными слоями.
            var arrayLength = wallWidth - coverExt - coverInt - diam;
            // ... и вдоль вертикали — высота минус защитные слои.
            var zLength = bb.Max.Z - bb.Min.Z - 2 * coverOther;

            var skipped = 0;

            // Два U-бара: на каждом торце стены (индекс 0 — локальный старт, 1 — локальный конец).
            for (int end = 0; end < 2; end++)
            {
                var endPoint = curve.GetEndPoint(end);
                // The parameter is normalized, so the loop index 0 or 1 picks the curve start or
                // end for both this call and GetEndPoint.
                var derivatives = curve.ComputeDerivatives(end, true);
                // BasisX is the tangent. It points into the wall at the start, and its negation
                // does at the end, so `outward` runs from each end along the wall toward its
                // interior.
                var outward = (end == 0 ? derivatives.BasisX : derivatives.BasisX.Negate()).Normalize();

                // This fails for faces that are neither planar nor cylindrical, and for a cylinder
                // with no radial at the end point; that end is skipped.
                if (!TryGetSurface(face, endPoint, out var facePoint, out var faceNormal))
                {
                    skipped++;
                    continue;
                }

                // Точка на торце в плоскости грани, затем внутрь стены на ширину.
                var inner = facePoint - faceNormal * wallWidth;
                // The start corner begins at the face point and moves a full width along −normal.
                // It is set at the bottom plus cover, then moved back by the interior cover plus
                // half a bar. Finally it moves in from the end by the other cover plus half a bar.
                var arrayStart = new Autodesk.Revit.DB.XYZ(inner.X, inner.Y, bb.Min.Z + coverOther)
                    + faceNormal * (coverInt + diam / 2.0)
                    + outward * (coverOther + diam / 2.0);

                // A false result from CreateUBars counts the end as skipped, just like a failed
                // projection.
                if (!builder.CreateUBars(wall, arrayStart, Autodesk.Revit.DB.XYZ.BasisZ, outward, faceNormal, arrayLength, zLength))
                    skipped++;
            }

            return skipped;
        }

        /// <summary>
        /// Projection of a point onto a planar or cylindrical face, with the face normal there.
        /// </summary>
        private static bool TryGetSurface(
            Autodesk.Revit.DB.Face face,
            Autodesk.Revit.DB.XYZ nearPoint,
            out Autodesk.Revit.DB.XYZ point,
            out Autodesk.Revit.DB.XYZ normal)
        {
            // Both outputs must be assigned on every path; they stay null whenever false is
            // returned.
            point = normal = null;

            if (face is Autodesk.Revit.DB.PlanarFace planar)
            {
                normal = planar.FaceNormal;
                // This is an orthogonal projection onto the plane. For example, origin (0,0,0),
                // normal (1,0,0) and point (3,2,5) give (0,2,5).
                point = nearPoint - normal * (nearPoint - planar.Origin).DotProduct(normal);
                return true;
            }

            if (face is Autodesk.Revit.DB.CylindricalFace cylindrical)
            {
                var axis = cylindrical.Axis.Normalize();
                var radial = MeshRebarBuilder.Radial(cylindrical.Origin, axis, nearPoint);

                if (radial == null)
                    return false;

                var uv = cylindrical.GetBoundingBox();
                // The middle of the face's UV box is used as a sample point for checking which way
                // the face normal points.
                var middle = new Autodesk.Revit.DB.UV((uv.Min.U + uv.Max.U) / 2, (uv.Min.V + uv.Max.V) / 2);
                var middleNormal = MeshRebarBuilder.Radial(cylindrical.Origin, axis, cylindrical.Evaluate(middle));
                // Sign is −1 when the face normal at the middle points against the outward radial,
                // i.e. toward the axis, so the returned normal follows the face's own side.
                var sign = middleNormal != null && middleNormal.DotProduct(cylindrical.ComputeNormal(middle)) < 0 ? -1.0 : 1.0;
                var radius = cylindrical.get_Radius(0).GetLength();
                // This is the foot of the perpendicular from nearPoint to the axis, so the result
                // keeps nearPoint's height along the axis.
                var axisPoint = cylindrical.Origin + axis * (nearPoint - cylindrical.Origin).DotProduct(axis);

                // The point sits on the cylinder at radius distance from the axis, in nearPoint's
                // radial direction.
                point = axisPoint + radial * radius;
                normal = radial * sign;
                return true;
            }

            // Any other face type gives no surface point.
            return false;
        }
    }
}
