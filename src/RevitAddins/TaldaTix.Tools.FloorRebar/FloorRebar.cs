using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Models.RevitCommandErrorCode;

namespace TaldaTix.Tools.FloorRebar;

[Transaction(TransactionMode.Manual)]
public class FloorRebar : MeshRebarCommandBase
{
    protected override MeshRebarKind Kind => MeshRebarKind.Floor;

    protected override BuiltInCategory Category => BuiltInCategory.OST_Floors;

    protected override string ElementsLabel =>
        LanguageModel.Instance.ToolForm.ElementSelectionForm.Floors;

    protected override RevitCommandErrorCode SelectBeforeRunError =>
        RevitCommandErrorCode.SELECT_FLOOR_BEFORE_RUN;

    protected override IEnumerable<string> Reinforce(
        MeshRebarBuilder builder,
        MeshRebarSettings settings,
        Element host)
    {
        return ReinforceSlab(builder, settings, host);
    }

    /// <summary>
    /// Reinforces a slab from its upward-facing faces. Every outer loop of a planar top
    /// face gets a mesh (and, when enabled, U bars along its edges); every cylindrical
    /// top face gets a curved mesh. Returns any reasons for skipped faces or edges.
    /// </summary>
    public static List<string> ReinforceSlab(
        MeshRebarBuilder builder,
        MeshRebarSettings settings,
        Element host)
    {
        var meshRebarForm = LanguageModel.Instance.ToolForm.MeshRebarForm;
        var hostFaces = MeshRebarBuilder.GetHostFaces(
            host, (face, normal, _) => normal.Z > 0.3);

        var faces = hostFaces.Planar
            .SelectMany(face => MeshRebarBuilder.GetOuterLoops(face)
                .Select(loop => (face, loop)))
            .ToList();
        if (!faces.Any() && !hostFaces.Curved.Any())
        {
            throw new InvalidOperationException(meshRebarForm.HostFaceNotFound);
        }

        var messages = new List<string>();
        if (hostFaces.UnsupportedCount > 0)
        {
            messages.Add(string.Format(meshRebarForm.NonPlanarFacesSkipped, hostFaces.UnsupportedCount));
        }

        var edgeBarsSkipped = 0;
        if (faces.Any())
        {
            var sharedMajor = PickSharedDirection(
                settings.MajorDirection, faces[0].loop.ToList(), faces[0].face.FaceNormal);
            foreach (var (face, loop) in faces)
            {
                // Project the shared direction into this face's own plane so every face
                // of the slab uses the same major direction.
                var faceMajor = MeshRebarBuilder.ProjectOnPlane(sharedMajor, face.FaceNormal)
                                ?? PickSharedDirection(
                                    MeshMajorDirection.LongestEdge,
                                    loop.ToList(),
                                    face.FaceNormal);

                builder.CreateMesh(host, loop.ToList(), faceMajor, face);

                if (settings.EdgeBarsActive)
                {
                    edgeBarsSkipped += CreateEdgeBars(builder, host, face, loop);
                }
            }
        }

        if (edgeBarsSkipped > 0)
        {
            messages.Add(string.Format(
                meshRebarForm.EdgeBarsSkipped, edgeBarsSkipped));
        }

        if (hostFaces.Curved.Any())
        {
            var thickness = RebarHostUtils.GetThickness(host);
            var baseCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_BOTTOM);
            var topCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_TOP);
            var externalEdgeCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_OTHER);

            foreach (var curvedFace in hostFaces.Curved)
            {
                builder.CreateCurvedMesh(
                    host,
                    curvedFace,
                    thickness,
                    baseCover,
                    topCover,
                    externalEdgeCover,
                    frame => PickMajorDirection(settings.MajorDirection, frame));
            }

            if (settings.EdgeBarsActive)
            {
                messages.Add(meshRebarForm.CurvedEdgeBarsSkipped);
            }
        }

        return messages;
    }

    private static bool PickMajorDirection(
        MeshMajorDirection direction,
        MeshRebarBuilder.FaceFrame frame)
    {
        switch (direction)
        {
            case MeshMajorDirection.ProjectX:
                return Math.Abs(frame.TangentU.DotProduct(XYZ.BasisX))
                       >= Math.Abs(frame.TangentV.DotProduct(XYZ.BasisX));
            case MeshMajorDirection.ProjectY:
                return Math.Abs(frame.TangentU.DotProduct(XYZ.BasisY))
                       >= Math.Abs(frame.TangentV.DotProduct(XYZ.BasisY));
            default:
                return frame.LengthU >= frame.LengthV;
        }
    }

    /// <summary>
    /// Picks one direction for the whole slab from its first loop, projected into that
    /// loop's own plane: a configured world direction when present, otherwise the face's
    /// own longest edge, otherwise the face's own <c>BasisX</c> projection, otherwise
    /// world <c>BasisY</c>.
    /// </summary>
    private static XYZ PickSharedDirection(
        MeshMajorDirection direction,
        List<Curve> loop,
        XYZ normal)
    {
        XYZ? chosen = null;
        if (direction == MeshMajorDirection.ProjectX)
        {
            chosen = MeshRebarBuilder.ProjectOnPlane(XYZ.BasisX, normal);
        }
        else if (direction == MeshMajorDirection.ProjectY)
        {
            chosen = MeshRebarBuilder.ProjectOnPlane(XYZ.BasisY, normal);
        }

        return chosen ?? loop.OfType<Line>().OrderByDescending(line => line.Length)
                   .FirstOrDefault()?.Direction
               ?? MeshRebarBuilder.ProjectOnPlane(XYZ.BasisX, normal)
               ?? XYZ.BasisY;
    }

    /// <summary>
    /// Puts U bars along every straight edge of a horizontal outer loop and returns how
    /// many edges were skipped: every edge of a face that is not horizontal, every
    /// non-line segment, and every edge the builder could not reinforce.
    /// </summary>
    private static int CreateEdgeBars(
        MeshRebarBuilder builder,
        Element host,
        PlanarFace face,
        CurveLoop loop)
    {
        if (!face.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
        {
            return loop.Count();
        }

        var thickness = RebarHostUtils.GetThickness(host);
        var baseCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_BOTTOM);
        var topCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_TOP);
        var externalEdgeCover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_OTHER);
        var bendDiameter = builder.EdgeBarDiameter;
        var faceHeight = face.Origin.Z;
        var reverse = loop.IsCounterclockwise(XYZ.BasisZ);
        var skipped = 0;

        foreach (var curve in loop)
        {
            if (curve is not Line line)
            {
                skipped++;
                continue;
            }

            var bar = line.Direction;
            var cross = reverse
                ? XYZ.BasisZ.CrossProduct(bar)
                : bar.CrossProduct(XYZ.BasisZ);
            var at = line.GetEndPoint(0);
            var start = new XYZ(at.X, at.Y, faceHeight - thickness + baseCover + bendDiameter / 2)
                        + bar * externalEdgeCover
                        + cross * (externalEdgeCover + bendDiameter / 2);
            var secondLeg = thickness - baseCover - topCover - bendDiameter;
            var span = line.Length - 2 * externalEdgeCover;

            if (!builder.CreateUBars(host, start, bar, cross, XYZ.BasisZ, secondLeg, span))
            {
                skipped++;
            }
        }

        return skipped;
    }
}
