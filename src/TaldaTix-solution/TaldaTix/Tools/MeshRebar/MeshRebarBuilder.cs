using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Tools.RebarPreview;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace TaldaTix.Tools.MeshRebar;

/// <summary>
///     Revit object creation for a mesh: flat layers via AreaReinforcement (optionally converted
///     to rebars), edge U-bars and bar sets as shape-driven rebars, curved layers as free-form
///     rebars, and a visibility pass. With a preview recorder, only the bar lines are recorded.
/// </summary>
public class MeshRebarBuilder
{
  private const double ArcStepMm = 100.0;
  private const double CollinearTolerance = 0.001;

  private readonly Autodesk.Revit.DB.Document doc;
  private readonly MeshRebarSettings settings;
  private readonly ElementId areaReinforcementTypeId;
  private readonly MeshPreviewRecorder recorder;

  public MeshRebarBuilder(
    Autodesk.Revit.DB.Document doc,
    MeshRebarSettings settings,
    ElementId areaReinforcementTypeId)
  {
    this.doc = doc;
    this.settings = settings;
    this.areaReinforcementTypeId = areaReinforcementTypeId;
  }

  /// <summary>
  ///     Creates the flat mesh as an AreaReinforcement over the boundary, sets up its four
  ///     layers and optionally converts it to single rebars. With a preview recorder, records
  ///     the layer lines instead.
  /// </summary>
  public void CreateMesh(Element host, IList<Curve> boundary, XYZ majorDirection, PlanarFace face)
  {
    if (this.recorder != null)
    {
      this.BuildFlat(host, boundary, majorDirection, face);
      return;
    }
    var firstActive = new MeshDirectionSettings[]
    {
      this.settings.Layer1Major,
      this.settings.Layer1Minor,
      this.settings.Layer2Major,
      this.settings.Layer2Minor
    }.First(d => d.Active);
    RebarBarType barType = RebarTypeUtils.GetOrCreateBarType(this.doc, firstActive.DiameterMm);
    var area = AreaReinforcement.Create(this.doc, host, boundary, majorDirection, this.areaReinforcementTypeId, barType.Id, ElementId.InvalidElementId);
    this.SetLayer(area, this.settings.Layer1Major, BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_1, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_1, BuiltInParameter.REBAR_SYSTEM_SPACING_TOP_DIR_1);
    this.SetLayer(area, this.settings.Layer1Minor, BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_2, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_2, BuiltInParameter.REBAR_SYSTEM_SPACING_TOP_DIR_2);
    this.SetLayer(area, this.settings.Layer2Major, BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_1, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_1, BuiltInParameter.REBAR_SYSTEM_SPACING_BOTTOM_DIR_1);
    this.SetLayer(area, this.settings.Layer2Minor, BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_2, BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_2, BuiltInParameter.REBAR_SYSTEM_SPACING_BOTTOM_DIR_2);
    this.doc.Regenerate();
    IEnumerable<ElementId> ids = this.settings.ConvertToRebar
      ? AreaReinforcement.RemoveAreaReinforcementSystem(this.doc, area)
      : area.GetRebarInSystemIds();
    this.ApplyDisplay(ids);
  }

  private void SetLayer(AreaReinforcement area, MeshDirectionSettings direction, BuiltInParameter activeParameter, BuiltInParameter barTypeParameter, BuiltInParameter spacingParameter)
  {
    area.get_Parameter(activeParameter).Set(direction.Active ? 1 : 0);
    if (!direction.Active)
      return;
    area.get_Parameter(barTypeParameter).Set(RebarTypeUtils.GetOrCreateBarType(this.doc, direction.DiameterMm).Id);
    area.get_Parameter(spacingParameter).Set(UnitBaseUtils.MmToFt(direction.SpacingMm));
  }

  /// <summary>Edge U-bars with the configured edge diameter, spacing and leg length.</summary>
  public bool CreateUBars(Element host, XYZ origin, XYZ along, XYZ inward, XYZ across, double acrossLength, double arrayLength)
  {
    return this.CreateUBars(host, origin, along, inward, across, acrossLength, arrayLength, this.settings.EdgeDiameterMm, UnitBaseUtils.MmToFt(this.settings.EdgeSpacingMm), UnitBaseUtils.MmToFt(this.settings.EdgeLegLengthMm), PreviewBarKind.EdgeBar);
  }

  /// <summary>
  ///     One U-bar across the edge with both legs pointing inward, laid out along the edge at
  ///     maximum spacing. False when the bar or the layout length is degenerate.
  /// </summary>
  public bool CreateUBars(Element host, XYZ origin, XYZ along, XYZ inward, XYZ across, double acrossLength, double arrayLength, int diameterMm, double spacing, double leg, PreviewBarKind kind)
  {
    if (acrossLength <= this.doc.Application.ShortCurveTolerance || arrayLength <= 0.0 || leg <= this.doc.Application.ShortCurveTolerance)
      return false;
    var farCorner = origin + across * acrossLength;
    var curves = new List<Curve>
    {
      Line.CreateBound(farCorner + inward * leg, farCorner),
      Line.CreateBound(farCorner, origin),
      Line.CreateBound(origin, origin + inward * leg)
    };
    if (this.recorder != null)
    {
      var count = arrayLength > spacing ? (int) Math.Ceiling(arrayLength / spacing - 1E-09) : 0;
      for (var index = 0; index <= count; ++index)
        this.AddPreview(kind, curves, UnitBaseUtils.MmToFt(diameterMm), along * (count == 0 ? 0.0 : index * arrayLength / count));
      return true;
    }
    RebarBarType barType = RebarTypeUtils.GetOrCreateBarType(this.doc, diameterMm);
    var rebar = RebarTypeUtils.CreateStandardBarFromCurves(this.doc, barType, host, along, curves);
    if (arrayLength > spacing)
      rebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(spacing, arrayLength, true, true, true);
    this.ApplyDisplay(new ElementId[1]
    {
      rebar.Id
    });
    return true;
  }

  /// <summary>Diameter of the edge bars in Revit's length units.</summary>
  public double EdgeBarDiameter => UnitBaseUtils.MmToFt(this.settings.EdgeDiameterMm);

  /// <summary>A straight bar repeated <paramref name="count" /> times by <paramref name="step" />.</summary>
  public void CreateBarSet(Element host, XYZ start, XYZ end, XYZ step, int count, int diameterMm, PreviewBarKind kind)
  {
    var curves = new List<Curve>
    {
      Line.CreateBound(start, end)
    };
    if (this.recorder != null)
    {
      for (var index = 0; index < count; ++index)
        this.AddPreview(kind, curves, UnitBaseUtils.MmToFt(diameterMm), step * index);
      return;
    }
    RebarBarType barType = RebarTypeUtils.GetOrCreateBarType(this.doc, diameterMm);
    var rebar = RebarTypeUtils.CreateStandardBarFromCurves(this.doc, barType, host, step.Normalize(), curves);
    if (count > 1)
      rebar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(count, step.GetLength() * (count - 1), true, true, true);
    this.ApplyDisplay(new ElementId[1]
    {
      rebar.Id
    });
  }

  private void ApplyDisplay(IEnumerable<ElementId> ids)
  {
    if (!this.settings.UnobscuredInView && !this.settings.SolidInView)
      return;
    View view = this.doc.ActiveView;
    foreach (var id in ids)
      RebarTypeUtils.ApplyVisibility(this.doc.GetElement(id), view, this.settings.UnobscuredInView, this.settings.SolidInView);
  }

  /// <summary>
  ///     Solid faces of a host that passed the caller's filter, split into planar and
  ///     cylindrical faces.
  /// </summary>
  public class HostFaces
  {
    /// <summary>Wanted planar faces, widest first.</summary>
    public List<PlanarFace> Planar { get; set; }

    /// <summary>Wanted cylindrical faces, widest first.</summary>
    public List<CylindricalFace> Curved { get; set; }

    /// <summary>Wanted faces that are neither planar nor cylindrical.</summary>
    public int UnsupportedCount { get; set; }

    /// <summary>True when any usable face remains.</summary>
    public bool Any => ((IEnumerable<PlanarFace>) this.Planar).Any() || ((IEnumerable<CylindricalFace>) this.Curved).Any();
  }

  /// <summary>
  ///     All solid's Faces of the element, that matches the filter.
  /// </summary>
  public static HostFaces GetHostFaces(
    Element host,
    Func<Face, XYZ, XYZ, bool> isWanted)
  {
    var faces = new List<Face>();
    foreach (var solid in MeshRebarBuilder.GetSolids(host.get_Geometry(new Options()
       {
         DetailLevel = ViewDetailLevel.Fine
       })))
    foreach (Face face in solid.Faces)
    {
        if (face.Area < 1e-06)
          continue;
      var uvBoundingBox = face.GetBoundingBox();
      UV uv = new UV((uvBoundingBox.Min.U + uvBoundingBox.Max.U) / 2.0, (uvBoundingBox.Min.V + uvBoundingBox.Max.V) / 2.0);
      var faceNormal = face.ComputeNormal(uv).Normalize();
      var facePoint = face.Evaluate(uv);
      if (isWanted(face, faceNormal, facePoint))
        faces.Add(face);
    }
    var hostFaces = new MeshRebarBuilder.HostFaces();
    hostFaces.Planar = ((IEnumerable<Face>) faces).OfType<PlanarFace>().OrderByDescending<PlanarFace, double>((Func<PlanarFace, double>) (f => f.Area)).ToList<PlanarFace>();
    hostFaces.Curved = ((IEnumerable<Face>) faces).OfType<CylindricalFace>().OrderByDescending<CylindricalFace, double>((Func<CylindricalFace, double>) (f => f.Area)).ToList<CylindricalFace>();
    hostFaces.UnsupportedCount = faces.Count - hostFaces.Planar.Count - hostFaces.Curved.Count;
    return hostFaces;
  }

  /// <summary>
  ///     All solids of the geometry, recursively flattening instances (family placements in
  ///     some hosts are instanced).
  /// </summary>
  public static IEnumerable<Solid> GetSolids(GeometryElement? geometry)
  {
    if (geometry == (GeometryElement) null)
      yield break;
    foreach (var geometryObject in geometry)
    {
      if (geometryObject is Solid solid && solid.Volume > 1E-09)
        yield return solid;
      else if (geometryObject is GeometryInstance instance)
      {
        foreach (var nestedSolid in MeshRebarBuilder.GetSolids(instance.GetInstanceGeometry()))
          yield return nestedSolid;
      }
    }
  }

  /// <summary>
  ///     Unit component of <paramref name="point" /> minus <paramref name="axisOrigin" />
  ///     perpendicular to the normalized <paramref name="axis" />, or null when the point lies
  ///     on the axis.
  /// </summary>
  public static XYZ Radial(XYZ axisOrigin, XYZ axis, XYZ point)
  {
    var xyz = point - axisOrigin;
    var vector = xyz - axis * xyz.DotProduct(axis);
    return vector.GetLength() < 1E-09 ? (XYZ) null : vector.Normalize();
  }

  /// <summary>
  ///     Outer loops of the face, widest first: the loops whose first point lies inside an
  ///     even number of the other loops.
  /// </summary>
  public static List<CurveLoop> GetOuterLoops(PlanarFace face)
  {
    var list1 = ((Face) face).GetEdgesAsCurveLoops().ToList<CurveLoop>();
    var list2 = list1.Select<CurveLoop, List<UV>>((Func<CurveLoop, List<UV>>) (cl => MeshRebarBuilder.ToUv(cl, face))).ToList<List<UV>>();
    var list3 = new List<CurveLoop>();
    for (var i = 0; i < list1.Count; ++i)
    {
      var uv = list2[i][0];
      if (Enumerable.Range(0, list1.Count).Count<int>((Func<int, bool>) (j => j != i && MeshRebarBuilder.Contains(list2[j], uv))) % 2 == 0)
        list3.Add(list1[i]);
    }
    return list3.OrderByDescending<CurveLoop, double>((Func<CurveLoop, double>) (cl => Math.Abs(MeshRebarBuilder.SignedArea(MeshRebarBuilder.ToUv(cl, face))))).ToList<CurveLoop>();
  }

  private static List<UV> ToUv(CurveLoop loop, PlanarFace face) => ((IEnumerable<XYZ>) loop.SelectMany<Curve, XYZ>((Func<Curve, IEnumerable<XYZ>>) (c => MeshRebarBuilder.Points(c)))).Select<XYZ, UV>((Func<XYZ, UV>) (p => new UV((p - face.Origin).DotProduct(face.XVector), (p - face.Origin).DotProduct(face.YVector)))).ToList<UV>();

  private static IEnumerable<XYZ> Points(Curve curve)
  {
    var points = curve.Tessellate();
    return points.Take(points.Count - 1);
  }

  internal static double SignedArea(List<UV> poly)
  {
    var num = 0.0;
    for (var index = 0; index < poly.Count; ++index)
    {
      UV uv0 = poly[index];
      UV uv1 = poly[(index + 1) % poly.Count];
      num += uv0.U * uv1.V - uv1.U * uv0.V;
    }
    return num / 2.0;
  }

  internal static bool Contains(List<UV> poly, UV p)
  {
    var flag = false;
    var index = 0;
    var index1 = poly.Count - 1;
    for (; index < poly.Count; index1 = index++)
    {
      UV uv0 = poly[index];
      UV uv1 = poly[index1];
      if (uv0.V > p.V != uv1.V > p.V && p.U < (uv1.U - uv0.U) * (p.V - uv0.V) / (uv1.V - uv0.V) + uv0.U)
        flag = !flag;
    }
    return flag;
  }

  /// <summary>Normalized <paramref name="vector" /> with its <paramref name="planeNormal" /> component removed; null when degenerate.</summary>
  public static XYZ ProjectOnPlane(XYZ vector, XYZ planeNormal)
  {
    var vector1 = vector - planeNormal * vector.DotProduct(planeNormal);
    return vector1.GetLength() < 1E-06 ? (XYZ) null : vector1.Normalize();
  }

  /// <summary>
  ///     Unit tangents of the face's U and V parameter lines, and their full lengths over the
  ///     face's bounding box.
  /// </summary>
  public static MeshRebarBuilder.FaceFrame GetFrame(Face face)
  {
    var boundingBox = face.GetBoundingBox();
    var transform = face.ComputeDerivatives(MeshRebarBuilder.UvCenter(boundingBox));
    return new MeshRebarBuilder.FaceFrame()
    {
      TangentU = transform.BasisX.Normalize(),
      TangentV = transform.BasisY.Normalize(),
      LengthU = (boundingBox.Max.U - boundingBox.Min.U) * transform.BasisX.GetLength(),
      LengthV = (boundingBox.Max.V - boundingBox.Min.V) * transform.BasisY.GetLength()
    };
  }

  /// <param name="host">Host element of the rebars.</param>
  /// <param name="face">Curved host face.</param>
  /// <param name="thickness">Thickness of the host wall, floor or roof in Revit's length units.</param>
  /// <param name="coverFace">Clear cover at the outward face of the host in Revit's length units.</param>
  /// <param name="coverOpposite">Clear cover at the inward face of the host in Revit's length units.</param>
  /// <param name="coverEdge">Edge cover of the mesh rebars in Revit's length units.</param>
  /// <param name="majorRunsAlongU">
  ///     Given the host face's tangents and lengths, true when the host's
  ///     major direction runs along the U parameter line.
  /// </param>
  /// <summary>
  ///     Adds the active layers as free-form rebars along the face's parameter lines, offset
  ///     inward from the face by each layer's cover.
  /// </summary>
  public void CreateCurvedMesh(Element host, Face face, double thickness, double coverFace, double coverOpposite, double coverEdge, Func<MeshRebarBuilder.FaceFrame, bool> majorRunsAlongU)
  {
    var flag = majorRunsAlongU(MeshRebarBuilder.GetFrame(face));
    var structuralCover1 = coverFace;
    if (this.settings.Layer1Major.Active)
    {
      this.AddCurvedLayer(PreviewBarKind.Layer1Major, host, face, this.settings.Layer1Major, structuralCover1 + MeshRebarBuilder.BarDiameter(this.settings.Layer1Major) / 2.0, flag, coverEdge);
      structuralCover1 += MeshRebarBuilder.BarDiameter(this.settings.Layer1Major);
    }
    if (this.settings.Layer1Minor.Active)
      this.AddCurvedLayer(PreviewBarKind.Layer1Minor, host, face, this.settings.Layer1Minor, structuralCover1 + MeshRebarBuilder.BarDiameter(this.settings.Layer1Minor) / 2.0, !flag, coverEdge);
    var structuralCover2 = thickness - coverOpposite;
    if (this.settings.Layer2Major.Active)
    {
      this.AddCurvedLayer(PreviewBarKind.Layer2Major, host, face, this.settings.Layer2Major, structuralCover2 - MeshRebarBuilder.BarDiameter(this.settings.Layer2Major) / 2.0, flag, coverEdge);
      structuralCover2 -= MeshRebarBuilder.BarDiameter(this.settings.Layer2Major);
    }
    if (!this.settings.Layer2Minor.Active)
      return;
    this.AddCurvedLayer(PreviewBarKind.Layer2Minor, host, face, this.settings.Layer2Minor, structuralCover2 - MeshRebarBuilder.BarDiameter(this.settings.Layer2Minor) / 2.0, !flag, coverEdge);
  }

  private static double BarDiameter(MeshDirectionSettings direction) => UnitBaseUtils.MmToFt(direction.DiameterMm);

  private void AddCurvedLayer(PreviewBarKind kind, Element host, Face face, MeshDirectionSettings direction, double coverFrom, bool alongU, double coverEdge)
  {
    var boundingBoxUv = face.GetBoundingBox();
    var transform = face.ComputeDerivatives(MeshRebarBuilder.UvCenter(boundingBoxUv));
    var num1 = transform.BasisX.GetLength();
    var num2 = transform.BasisY.GetLength();
    var num3 = alongU ? boundingBoxUv.Min.U : boundingBoxUv.Min.V;
    var num4 = alongU ? boundingBoxUv.Max.U : boundingBoxUv.Max.V;
    var num5 = alongU ? boundingBoxUv.Min.V : boundingBoxUv.Min.U;
    var num6 = alongU ? boundingBoxUv.Max.V : boundingBoxUv.Max.U;
    var num7 = alongU ? num1 : num2;
    var num8 = alongU ? num2 : num1;
    Func<double, double, UV> func = (along, at) => alongU ? new UV(along, at) : new UV(at, along);
    var diameterFt = MeshRebarBuilder.BarDiameter(direction);
    var num9 = num5 + coverEdge / num8;
    var num10 = num6 - coverEdge / num8;
    if (num10 < num9)
      return;
    var num11 = (num10 - num9) * num8;
    var num12 = Math.Max(1, (int) Math.Ceiling(num11 / UnitBaseUtils.MmToFt(direction.SpacingMm) - 1E-09));
    var val1 = Math.Min(800, Math.Max(32, (int) Math.Ceiling((num4 - num3) * num7 / UnitBaseUtils.MmToFt(MeshRebarBuilder.ArcStepMm))));
    var curveLoopList = new List<CurveLoop>();
    for (var val2 = 0; val2 <= num12; ++val2)
    {
      var lineDimensionV = num11 < diameterFt ? (num9 + num10) / 2.0 : num9 + val2 * (num10 - num9) / num12;
      foreach (var intervalTuple in MeshRebarBuilder.InnerIntervals(face, lineDimensionV, num3, num4, val1, func))
      {
        var item1 = intervalTuple.Item1;
        var item2 = intervalTuple.Item2;
        var num13 = item1 + coverEdge / num7;
        var num14 = item2 - coverEdge / num7;
        if ((num14 - num13) * num7 >= 2.0 * diameterFt)
        {
          var arc = this.Arc(face, func(num13, lineDimensionV), func((num13 + num14) / 2.0, lineDimensionV), func(num14, lineDimensionV), coverFrom);
          if (arc != null)
            curveLoopList.Add(CurveLoop.Create((IList<Curve>) new List<Curve>()
            {
              arc
            }));
        }
      }
      if (num11 < diameterFt)
        break;
    }
    if (!((IEnumerable<CurveLoop>) curveLoopList).Any<CurveLoop>())
      return;
    if (this.recorder != null)
    {
      foreach (var loop in curveLoopList)
        this.AddPreview(kind, (IEnumerable<Curve>) loop, diameterFt, XYZ.Zero);
    }
    else
    {
      RebarBarType barType = RebarTypeUtils.GetOrCreateBarType(this.doc, direction.DiameterMm);
      var rebar = RebarTypeUtils.CreateFreeFormBars(this.doc, barType, host, curveLoopList, false);
      this.ApplyDisplay((IEnumerable<ElementId>) new ElementId[1]
      {
        rebar.Id
      });
    }
  }

  private static List<(double Lo, double Hi)> InnerIntervals(Face face, double v, double lo, double hi, int samples, Func<double, double, UV> map)
  {
    Func<double, bool> inside = (Func<double, bool>) (p => face.IsInside(map(p, v)));
    var intervals = new List<(double, double)>();
    var num = (hi - lo) / samples;
    double? nullable1 = inside(lo) ? lo : (double?) null;
    var flag1 = nullable1.HasValue;
    for (var index = 1; index <= samples; ++index)
    {
      var num1 = lo + index * num;
      var flag2 = inside(num1);
      if (flag2 != flag1)
      {
        var num2 = MeshRebarBuilder.Refine(inside, num1 - num, num1, flag1);
        if (flag2)
          nullable1 = new double?(num2);
        else if (nullable1.HasValue)
        {
          intervals.Add((nullable1.Value, num2));
          nullable1 = new double?();
        }
      }
      flag1 = flag2;
    }
    if (nullable1.HasValue)
      intervals.Add((nullable1.Value, hi));
    return intervals;
  }

  private static double Refine(Func<double, bool> inside, double v1, double v2, bool wantFirst)
  {
    for (var index = 0; index < 12; ++index)
    {
      var num = (v1 + v2) / 2.0;
      if (inside(num) == wantFirst)
        v1 = num;
      else
        v2 = num;
    }
    return wantFirst ? v1 : v2;
  }

  private Curve Arc(Face face, UV a, UV b, UV c, double offset)
  {
    var start = MeshRebarBuilder.CurvedProjection(face, a, offset);
    var middle = MeshRebarBuilder.CurvedProjection(face, b, offset);
    XYZ end = MeshRebarBuilder.CurvedProjection(face, c, offset);
    if (start.DistanceTo(end) < this.doc.Application.ShortCurveTolerance)
      return (Curve) null;
    Line bound = Line.CreateBound(start, end);
    return bound.Distance(middle) >= MeshRebarBuilder.CollinearTolerance ? (Curve) Autodesk.Revit.DB.Arc.Create(start, end, middle) : (Curve) bound;
  }

  private static XYZ CurvedProjection(Face face, UV uv, double offset) => face.Evaluate(uv) - face.ComputeNormal(uv).Normalize() * offset;

  private static UV UvCenter(BoundingBoxUV box) => new UV((box.Min.U + box.Max.U) / 2.0, (box.Min.V + box.Max.V) / 2.0);

  public MeshRebarBuilder(
    Autodesk.Revit.DB.Document doc,
    MeshRebarSettings settings,
    MeshPreviewRecorder recorder)
  {
    this.doc = doc;
    this.settings = settings;
    this.areaReinforcementTypeId = ElementId.InvalidElementId;
    this.recorder = recorder;
  }

  /// <summary>
  ///     Preview of the flat mesh: records the lines of the four layers, each layer offset
  ///     inward from the face by its cover, the first layer pair from the outer surface and the
  ///     second pair from the opposite surface.
  /// </summary>
  /// <param name="host">The host element (wall, floor or roof) on whose face the mesh is built.</param>
  /// <param name="boundary">Curves that bound the mesh area.</param>
  /// <param name="majorDirection">Direction of the major reinforcement bars on that face.</param>
  /// <param name="face">Planar face of the host the layers are measured from.</param>
  private void BuildFlat(Element host, IList<Curve> boundary, XYZ majorDirection, PlanarFace face)
  {
    bool flag = host is Wall;
    var hostThickness = RebarHostUtils.GetThickness(host);
    var coverSurface1 = RebarHostUtils.GetCover(host, flag ? BuiltInParameter.CLEAR_COVER_EXTERIOR : BuiltInParameter.CLEAR_COVER_TOP);
    var coverSurface2 = RebarHostUtils.GetCover(host, flag ? BuiltInParameter.CLEAR_COVER_INTERIOR : BuiltInParameter.CLEAR_COVER_BOTTOM);
    var cover = RebarHostUtils.GetCover(host, BuiltInParameter.CLEAR_COVER_OTHER);
    XYZ faceNormal = face.FaceNormal;
    var alongs = (MeshRebarBuilder.ProjectOnPlane(majorDirection, faceNormal) ?? face.XVector).Normalize();
    var across = faceNormal.CrossProduct(alongs).Normalize();
    var origin = face.Origin;
    Func<XYZ, UV> uvOf = p => new UV((p - origin).DotProduct(alongs), (p - origin).DotProduct(across));
    Func<IEnumerable<Curve>, List<UV>> curvesUv = curves => curves.SelectMany(c => MeshRebarBuilder.Points(c)).Select(uvOf).ToList();
    var outerLoopsUv = ((Face) face).GetEdgesAsCurveLoops().Select(cl => curvesUv(cl)).ToList();
    var boundaryUv = curvesUv(boundary);
    var structuralCover1 = coverSurface1;
    if (this.settings.Layer1Major.Active)
    {
      this.AddFlatLayer(PreviewBarKind.Layer1Major, this.settings.Layer1Major, structuralCover1 + MeshRebarBuilder.BarDiameter(this.settings.Layer1Major) / 2.0, true, outerLoopsUv, boundaryUv, origin, alongs, across, faceNormal, cover);
      structuralCover1 += MeshRebarBuilder.BarDiameter(this.settings.Layer1Major);
    }
    if (this.settings.Layer1Minor.Active)
      this.AddFlatLayer(PreviewBarKind.Layer1Minor, this.settings.Layer1Minor, structuralCover1 + MeshRebarBuilder.BarDiameter(this.settings.Layer1Minor) / 2.0, false, outerLoopsUv, boundaryUv, origin, alongs, across, faceNormal, cover);
    var structuralCover2 = hostThickness - coverSurface2;
    if (this.settings.Layer2Major.Active)
    {
      this.AddFlatLayer(PreviewBarKind.Layer2Major, this.settings.Layer2Major, structuralCover2 - MeshRebarBuilder.BarDiameter(this.settings.Layer2Major) / 2.0, true, outerLoopsUv, boundaryUv, origin, alongs, across, faceNormal, cover);
      structuralCover2 -= MeshRebarBuilder.BarDiameter(this.settings.Layer2Major);
    }
    if (!this.settings.Layer2Minor.Active)
      return;
    this.AddFlatLayer(PreviewBarKind.Layer2Minor, this.settings.Layer2Minor, structuralCover2 - MeshRebarBuilder.BarDiameter(this.settings.Layer2Minor) / 2.0, false, outerLoopsUv, boundaryUv, origin, alongs, across, faceNormal, cover);
  }

  /// <summary>
  ///     Preview lines of one flat layer: parallel lines spaced across the boundary, clipped to
  ///     the face's loops, kept where their midpoint lies inside the boundary, and trimmed by
  ///     the edge cover at both ends.
  /// </summary>
  /// <param name="kind">The kind of the rebar layer.</param>
  /// <param name="direction">Diameter and spacing of the layer.</param>
  /// <param name="structuralCover">Offset of the bar axes inward from the face.</param>
  /// <param name="runsAlongAlongs">True when the lines run along the major direction.</param>
  /// <param name="outerLoopsUv">The face's loops in the face's major/cross coordinates.</param>
  /// <param name="boundaryUv">The mesh boundary in the face's major/cross coordinates.</param>
  /// <param name="coverEdge">Edge cover of the lines.</param>
  private void AddFlatLayer(
    PreviewBarKind kind,
    MeshDirectionSettings direction,
    double structuralCover,
    bool runsAlongAlongs,
    List<List<UV>> outerLoopsUv,
    List<UV> boundaryUv,
    XYZ origin,
    XYZ alongs,
    XYZ across,
    XYZ normal,
    double coverEdge)
  {
    Func<UV, UV> swap = uv => runsAlongAlongs ? uv : new UV(uv.V, uv.U);
    List<List<UV>> list1 = outerLoopsUv.Select<List<UV>, List<UV>>((Func<List<UV>, List<UV>>) (poly => poly.Select<UV, UV>(swap).ToList<UV>())).ToList<List<UV>>();
    List<UV> list2 = boundaryUv.Select<UV, UV>(swap).ToList<UV>();
    XYZ xyz1 = runsAlongAlongs ? alongs : across;
    XYZ xyz2 = runsAlongAlongs ? across : alongs;
    var diameterFt = MeshRebarBuilder.BarDiameter(direction);
    var num1 = list2.Min<UV>((Func<UV, double>) (uv => uv.V)) + coverEdge + diameterFt / 2.0;
    var num2 = list2.Max<UV>((Func<UV, double>) (uv => uv.V)) - coverEdge - diameterFt / 2.0;
    if (num2 < num1)
      return;
    var num4 = Math.Max(1, (int) Math.Ceiling((num2 - num1) / UnitBaseUtils.MmToFt(direction.SpacingMm) - 1E-09));
    for (var val = 0; val <= num4; ++val)
    {
      var v = num1 + val * (num2 - num1) / num4;
      foreach (var interval in MeshRebarBuilder.Intervals(list1, v))
      {
        var lo = interval.lo;
        var hi = interval.hi;
        if (MeshRebarBuilder.Contains(list2, new UV((lo + hi) / 2.0, v)))
        {
          var lineDimensionU = lo + coverEdge;
          var lineDimensionV = hi - coverEdge;
            if (lineDimensionV - lineDimensionU >= 2.0 * diameterFt)
          {
            XYZ coveredOrigin = origin + xyz2 * v - normal * structuralCover;
            this.recorder.Add(kind, new XYZ[2]
            {
              coveredOrigin + xyz1 * lineDimensionU,
              coveredOrigin + xyz1 * lineDimensionV
            }, diameterFt);
          }
        }
      }
    }
  }

  private static List<(double lo, double hi)> Intervals(
    List<List<UV>> loopsUv,
    double v)
  {
    List<double> source = new List<double>();
    foreach (List<UV> uvList in loopsUv)
    {
      for (int index = 0; index < uvList.Count; ++index)
      {
        UV uv1 = uvList[index];
        UV uv2 = uvList[(index + 1) % uvList.Count];
        if (uv1.V > v != uv2.V > v)
          source.Add(uv1.U + (v - uv1.V) * (uv2.U - uv1.U) / (uv2.V - uv1.V));
      }
    }
    source.Sort();
    var intervals = new List<(double lo, double hi)>();
    for (var index = 0; index + 1 < source.Count; index += 2)
      intervals.Add((source[index], source[index + 1]));
    return intervals;
  }

  /// <summary>
  ///     Records the tessellated polyline of the curves, moved by <paramref name="move" />, as
  ///     one preview bar.
  /// </summary>
  /// <param name="kind">The kind of the rebar.</param>
  /// <param name="curves">The connected curves of the bar.</param>
  /// <param name="diameterFt">Bar diameter in Revit's length units.</param>
  /// <param name="move">The vector the bar is moved by.</param>
  private void AddPreview(PreviewBarKind kind, IEnumerable<Curve> curves, double diameterFt, XYZ move)
  {
    var list = new List<XYZ>();
    foreach (var curve in curves)
    {
      var list1 = (IList<XYZ>) curve.Tessellate();
      List<XYZ> xyzList = list;
      IEnumerable<XYZ> second;
      if (!((IEnumerable<XYZ>) list).Any<XYZ>())
      {
        IEnumerable<XYZ> source = (IEnumerable<XYZ>) list1;
        second = source;
      }
      else
        second = Enumerable.Skip<XYZ>((IEnumerable<XYZ>) list1, 1);
      xyzList.AddRange(second.Select<XYZ, XYZ>(p => p + move));
    }
    this.recorder.Add(kind, list, diameterFt);
  }

  /// <summary>Tangents and tangent lengths of a host face at its UV center.</summary>
  public class FaceFrame
  {
    public XYZ TangentU { get; set; }

    public XYZ TangentV { get; set; }

    public double LengthU { get; set; }

    public double LengthV { get; set; }
  }
}
