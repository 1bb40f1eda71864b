/*
 * Defines the rebar test cases of GenerateRebarTestModel, grouped by numbered category. Each case
 * is a UiRes label paired with a function that creates Revit elements at a given placement point
 * and returns one element to stand for the case. The functions rely on the shared fields doc,
 * wallType, levelNonPhysic, beamSymbol and columnSymbol, which must be set before any case runs.
 * Revit's creation calls also need an open transaction. Lengths are written in metres and
 * converted with MToFt.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

/// <summary>各类测试用例：标签与创建构件的函数</summary>
public partial class GenerateRebarTestModel : RevitBaseCommand
{
    // ── 第 1 类：弧形墙 ──

    private Element? MakeCurveWall(XYZ start) => MakeArcWall(start, false);

    /// <summary>
    /// Quarter arc of radius 1.5 m centred 1.5 m below start and swept from 0 to π/2 with X and Y
    /// as axes. It runs from start+(1.5, −1.5) m to center+(0, r), which is start itself.
    /// </summary>
    private Element? MakeCurveWallSharp(XYZ start)
    {
        double r = MToFt(1.5);
        var arc = Arc.Create(start + new XYZ(0, -r, 0), r, 0, Math.PI / 2, XYZ.BasisX, XYZ.BasisY);
        // The arguments after the height mean zero base offset, not flipped, and a structural
        // wall; every wall in these cases uses them.
        return Wall.Create(doc, arc, wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
    }

    /// <summary>
    /// Arc wall plus a straight wall that starts at start and runs along −X for half of WallLength;
    /// only the arc wall is returned.
    /// </summary>
    private Element? MakeCurveWallCompound(XYZ start)
    {
        var wall = MakeArcWall(start, false);
        Wall.Create(doc, Line.CreateBound(start, start - new XYZ(MToFt(WallLength / 2), 0, 0)), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        return wall;
    }

    /// <summary>沿四分之一圆弧排布的 6 段直墙</summary>
    private Element? MakeCurveWallPolygon(XYZ start)
    {
        // Seven points at 15° steps (angle i·π/12 for i = 0..6) on a 5 m circle centred 5 m below
        // start cover 0° to 90°. Each consecutive pair gives one chord wall, six in all. Point 6
        // equals start, and the first wall, starting from start+(5, −5) m, is returned.
        double r = MToFt(5);
        var center = start + new XYZ(0, -r, 0);
        var points = Enumerable.Range(0, 7).Select(i => center + new XYZ(r * Math.Cos(i * Math.PI / 12), r * Math.Sin(i * Math.PI / 12), 0)).ToList();
        var walls = Enumerable.Range(0, 6).Select(i => Wall.Create(doc, Line.CreateBound(points[i], points[i + 1]), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true)).ToList();
        return walls.First();
    }

    /// <summary>
    /// Arc wall whose location line is then switched to the exterior finish face; the set is
    /// skipped if the parameter is absent.
    /// </summary>
    private Element? CreateWallLocationLineCurveWall(XYZ start)
    {
        var wall = MakeArcWall(start, false);
        wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM)?.Set((int)WallLocationLine.FinishFaceExterior);
        return wall;
    }

    /// <summary>
    /// The same arc wall as the first case, but with the second flag set to true.
    /// </summary>
    private Element? MakeGenericWallCurve2(XYZ start) => MakeArcWall(start, true);

    /// <summary>半圆弧墙</summary>
    private Element? MakeArc2DWall(XYZ start)
    {
        // Half circle of radius 3 m centred at start+(3, 0) m and swept from 0 to π. It runs from
        // start+(6, 0) m over the +Y side back to start.
        double r = MToFt(3);
        var arc = Arc.Create(start + new XYZ(r, 0, 0), r, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
        return Wall.Create(doc, arc, wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
    }

    /// <summary>
    /// A 3 m straight wall from start+(5, −5) m to start+(5, −8) m along −Y is created first, then
    /// the arc wall; only the arc wall is returned.
    /// </summary>
    private Element? MakeArcWallLine(XYZ start)
    {
        Wall.Create(doc, Line.CreateBound(start + new XYZ(MToFt(5), MToFt(-5), 0), start + new XYZ(MToFt(5), MToFt(-8), 0)), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        return MakeArcWall(start, false);
    }

    /// <summary>两段反向圆弧墙（S 形）</summary>
    private Element? MakeArcWallArc(XYZ start)
    {
        // With r = 2.5 m, the first arc is centred at start+(r, 0) and runs from π/2 to π, from
        // start+(r, r) to start. The second arc is centred at start+(r, 2r) and runs from −π/2 to
        // 0, from start+(r, r) to start+(2r, 2r). The two arcs share start+(r, r) and bend
        // opposite ways; the first wall is returned.
        double r = MToFt(2.5);
        var first = Wall.Create(doc, Arc.Create(start + new XYZ(r, 0, 0), r, Math.PI / 2, Math.PI, XYZ.BasisX, XYZ.BasisY), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        Wall.Create(doc, Arc.Create(start + new XYZ(r, 2 * r, 0), r, -Math.PI / 2, 0, XYZ.BasisX, XYZ.BasisY), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        return first;
    }

    /// <summary>
    /// Arc wall plus two 2 m straight walls: one from start along −X, and one from start+(5, −5) m
    /// along −Y. The variable r only places the second of these walls.
    /// </summary>
    private Element? MakeArcWallCompound(XYZ start)
    {
        double r = MToFt(5);
        var wall = MakeArcWall(start, false);
        Wall.Create(doc, Line.CreateBound(start, start - new XYZ(MToFt(2), 0, 0)), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        Wall.Create(doc, Line.CreateBound(start + new XYZ(r, -r, 0), start + new XYZ(r, -r - MToFt(2), 0)), wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, true);
        return wall;
    }

    // ── 第 2 类：墙定位线 ──

    private Element? MakeWallLocationLineCase01(XYZ start) => MakeLocationLineWall(start, WallLocationLine.WallCenterline, false);
    private Element? MakeWallLocationLineCase02(XYZ start) => MakeLocationLineWall(start, WallLocationLine.CoreCenterline, false);
    private Element? MakeWallLocationLineCase03(XYZ start) => MakeLocationLineWall(start, WallLocationLine.FinishFaceExterior, false);
    private Element? MakeWallLocationLineCase04(XYZ start) => MakeLocationLineWall(start, WallLocationLine.FinishFaceInterior, false);
    private Element? MakeWallLocationLineCase05(XYZ start) => MakeLocationLineWall(start, WallLocationLine.CoreExterior, false);
    private Element? MakeWallLocationLineCase06(XYZ start) => MakeLocationLineWall(start, WallLocationLine.CoreInterior, false);
    /// <summary>
    /// Cases 07 to 10 repeat wall centreline, both finish faces and core exterior with the wall
    /// flipped. Core centreline and core interior have no flipped case.
    /// </summary>
    private Element? MakeWallLocationLineCase07(XYZ start) => MakeLocationLineWall(start, WallLocationLine.WallCenterline, true);
    private Element? MakeWallLocationLineCase08(XYZ start) => MakeLocationLineWall(start, WallLocationLine.FinishFaceExterior, true);
    private Element? MakeWallLocationLineCase09(XYZ start) => MakeLocationLineWall(start, WallLocationLine.FinishFaceInterior, true);
    private Element? MakeWallLocationLineCase10(XYZ start) => MakeLocationLineWall(start, WallLocationLine.CoreExterior, true);

    /// <summary>
    /// Straight wall of WallLength metres from start along +X. The location line is set after
    /// creation through WALL_KEY_REF_PARAM, stored as the enum's integer value, and skipped if that
    /// parameter is missing.
    /// </summary>
    private Wall MakeLocationLineWall(XYZ start, WallLocationLine locationLine, bool flip)
    {
        var wall = Wall.Create(doc, Line.CreateBound(start, start + new XYZ(MToFt(WallLength), 0, 0)),
            wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, flip, true);
        wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM)?.Set((int)locationLine);
        return wall;
    }

    // ── 第 3、5 类：梁 ──

    private List<(string, Func<XYZ, Element?>)> CreateStructuralFramingTestCases()
    {
        // Three 6 m framing cases: a straight beam along X, and a beam skewed at 30° ending at
        // (6·cos 30°, 6·sin 30°) ≈ (5.196, 3) m. The third is a curved beam on the arc from p to
        // p+(6, 0) m through p+(3, 1.5) m. The curved case returns null when no beam type was
        // found, without calling CreateBeam.
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_FRAMING_STRAIGHT, p => CreateBeam(p, p + new XYZ(MToFt(6), 0, 0), beamSymbol, null)),
            (UiRes.GenerateRebarTestModel.TC_FRAMING_SKEWED, p => CreateBeam(p, p + new XYZ(MToFt(6 * Math.Cos(Math.PI / 6)), MToFt(6 * Math.Sin(Math.PI / 6)), 0), beamSymbol, null)),
            (UiRes.GenerateRebarTestModel.TC_FRAMING_ARC, p => beamSymbol == null ? null
                : doc.Create.NewFamilyInstance(Arc.Create(p, p + new XYZ(MToFt(6), 0, 0), p + new XYZ(MToFt(3), MToFt(1.5), 0)), beamSymbol, levelNonPhysic, StructuralType.Beam)),
        };
    }

    /// <summary>
    /// The sloped beam rises 1 m over 6 m along X. The raised beam is flat, 6 m long and 3 m up,
    /// and is passed levelWithNonPhysic as its level.
    /// </summary>
    private List<(string, Func<XYZ, Element?>)> CreateBeamTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_BEAM_SLOPED, p => CreateBeam(p, p + new XYZ(MToFt(6), 0, MToFt(1)), beamSymbol, null)),
            (UiRes.GenerateRebarTestModel.TC_BEAM_RAISED, p => CreateBeam(p + new XYZ(0, 0, MToFt(3)), p + new XYZ(MToFt(6), 0, MToFt(3)), beamSymbol, levelWithNonPhysic)),
        };
    }

    // ── 第 4 类：墙 ──

    private List<(string, Func<XYZ, Element?>)> CreateShapeWallTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_WALL_STRAIGHT, CreateWall),
            (UiRes.GenerateRebarTestModel.TC_WALL_CROSS, CreateWallWithCrossWall),
            (UiRes.GenerateRebarTestModel.TC_WALL_DOOR_WINDOW, CreateWallWithDoorAndWindow),
        };
    }

    // ── 第 6、7、8 类：楼板 ──

    private List<(string, Func<XYZ, Element?>)> CreateSlabTestCases()
    {
        // Sixteen slab cases, each a method group that takes the placement point.
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_SLAB_RECT, CreateRectangularSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_OPENINGS, CreateSlabWithOpenings),
            (UiRes.GenerateRebarTestModel.TC_SLAB_SLOPED, CreateSlopedSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_SHAPED, CreateShapedSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_SPLIT, CreateSplitSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_FRAMED_OPENING, CreateSlabWithFramedOpening),
            (UiRes.GenerateRebarTestModel.TC_SLAB_SLOPED_SHAPED, CreateSlopedShapedSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_NON_STRUCTURAL, CreateNonStructuralSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_ROTATED_OPENING, CreateSlabWithRotatedOpening),
            (UiRes.GenerateRebarTestModel.TC_SLAB_STACKED, CreateStackedSlabs),
            (UiRes.GenerateRebarTestModel.TC_SLAB_NOTCHED, CreateSlabWithNotchedEdge),
            (UiRes.GenerateRebarTestModel.TC_SLAB_STEPPED, CreateSteppedSlab),
            (UiRes.GenerateRebarTestModel.TC_SLAB_EDGE_BEAM, CreateSlabWithEdgeBeam),
            (UiRes.GenerateRebarTestModel.TC_SLAB_JOINED_BEAM, CreateSlabWithJoinedBeam),
            (UiRes.GenerateRebarTestModel.TC_SLAB_PARAPET, CreateSlabWithParapetWall),
            (UiRes.GenerateRebarTestModel.TC_SLAB_BESIDE_WALL, CreateSlabBesideWall),
        };
    }

    private List<(string, Func<XYZ, Element?>)> CreateSlabShapeEditTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_SHAPE_SLAB_POINT, p =>
            {
                // Rectangular floor of SlabLength by SlabWidth, with one shape point at (3, 2) m
                // from p and an offset of 0.3 m.
                var floor = CreateFloor(new List<CurveLoop> { MakeRectCurveLoop(p, MToFt(SlabLength), MToFt(SlabWidth)) }, true);
                AddSlabShapePoint(floor, p + new XYZ(MToFt(3), MToFt(2), 0), MToFt(0.3));
                return floor;
            }),
            (UiRes.GenerateRebarTestModel.TC_SHAPE_SLAB_ARC, p =>
            {
                var floor = CreateFloor(new List<CurveLoop> { MakeArcTopLoop(p) }, true);
                // Arc-topped outline with a shape point at (3, 4.5) m from p and a negative 0.2 m
                // offset, the opposite sign to the rectangular case.
                AddSlabShapePoint(floor, p + new XYZ(MToFt(3), MToFt(4.5), 0), -MToFt(0.2));
                return floor;
            }),
        };
    }

    /// <summary>
    /// All three floors share the same rectangle. The first two differ only by the level passed,
    /// and the layered case calls Floor.Create with floorType2 on the base level, returning null
    /// when that type is missing.
    /// </summary>
    private List<(string, Func<XYZ, Element?>)> CreateInteriorFloorTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_INTERIOR_FLOOR_1, p => CreateFloor(new List<CurveLoop> { MakeRectCurveLoop(p, MToFt(SlabLength), MToFt(SlabWidth)) }, true, null, 0, levelWithNonPhysic)),
            (UiRes.GenerateRebarTestModel.TC_INTERIOR_FLOOR_2, p => CreateFloor(new List<CurveLoop> { MakeRectCurveLoop(p, MToFt(SlabLength), MToFt(SlabWidth)) }, true, null, 0, levelWithNonPhysic2)),
            (UiRes.GenerateRebarTestModel.TC_INTERIOR_FLOOR_LAYERED, p => floorType2 == null ? null
                : Floor.Create(doc, new List<CurveLoop> { MakeRectCurveLoop(p, MToFt(SlabLength), MToFt(SlabWidth)) }, floorType2.Id, levelNonPhysic!.Id, true, null, 0)),
        };
    }

    // ── 第 9 类：钢筋主体（族、基础） ──

    private List<(string, Func<XYZ, Element?>)> CreateRebarHostTestCases()
    {
        var families = new List<Func<XYZ, Element?>>
        {
            CreateFamilyCase1, CreateFamilyCase2, CreateFamilyCase3, CreateFamilyCase4, CreateFamilyCase5, CreateFamilyCase6, CreateFamilyCase7,
            CreateFamilyCase8, CreateFamilyCase9, CreateFamilyCase10, CreateFamilyCase11, CreateFamilyCase12, CreateFamilyCase13, CreateFamilyCase14,
            CreateFamilyCase15, CreateFamilyCase16, CreateFamilyCase17, CreateFamilyCase18, CreateFamilyCase19, CreateFamilyCase20, CreateFamilyCase21,
            CreateFamilyCase22, CreateFamilyCase23, CreateFamilyCase24, CreateFamilyCase25, CreateFamilyCase26
        };
        // The label is TC_HOST_FAMILY followed by i + 1, giving suffixes 1 to 26 in list order, so
        // reordering this list renames the cases.
        var cases = families.Select((f, i) => (UiRes.GenerateRebarTestModel.TC_HOST_FAMILY + (i + 1), f)).ToList();
        // Thirteen named cases follow the numbered ones: rotated, trench and grouped family
        // variants, then wall foundations and foundation slabs.
        cases.AddRange(new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_HOST_FAMILY_ROTATED, CreateRotatedFamilyCase2),
            (UiRes.GenerateRebarTestModel.TC_HOST_FAMILY_TRENCH, CreateFamilyCase2WithTrench),
            (UiRes.GenerateRebarTestModel.TC_HOST_FAMILY_GROUP, CreateFamilyGroup),
            (UiRes.GenerateRebarTestModel.TC_HOST_WALL_FOUNDATION, CreateWallFoundation),
            (UiRes.GenerateRebarTestModel.TC_HOST_WALL_FOUNDATION_CORNER, CreateWallFoundationsAtCorner),
            (UiRes.GenerateRebarTestModel.TC_HOST_WALL_FOUNDATION_DIAGONAL, CreateDiagonalWallFoundation),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_WALL_FOOTING, CreateFoundationWallFooting),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB, CreateFoundationSlab),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB_OPENING, CreateFoundationSlabWithOpening),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB_L, CreateLShapedFoundationSlab),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB_FOUR, CreateFoundationSlabWithFourFamilies),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB_CENTER, CreateFoundationSlabWithCenterFamily),
            (UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB_EDGE, CreateFoundationSlabWithEdgeFamilies),
        });
        return cases;
    }

    // ── 第 10 类：竖井洞口 ──

    private List<(string, Func<XYZ, Element?>)> CreateOpeningFaceTestCases()
    {
        // 轮廓以米为单位、相对楼板角点；八边形以原点为中心，移到楼板中部
        var cases = new List<(string Label, OpeningCase Case, XYZ Offset)>
        {
            (UiRes.GenerateRebarTestModel.TC_OPENING_RECT, MakeOpeningCase(MakeRect(1.2, 0.8, 3, 2), MToFt(-1), MToFt(2)), XYZ.Zero),
            (UiRes.GenerateRebarTestModel.TC_OPENING_LINE, MakeOpeningCase(MakeLine(1, 2.5, 1.5), MToFt(-1), MToFt(2)), XYZ.Zero),
            (UiRes.GenerateRebarTestModel.TC_OPENING_POLY, MakeOpeningCase(MakePolyline(2, 1, 4, 1, 4, 3, 3, 3, 3, 2, 2, 2), MToFt(-1), MToFt(5)), XYZ.Zero),
            (UiRes.GenerateRebarTestModel.TC_OPENING_OCTAGON, MakeOpeningCase(MakeOctagon(1.2), MToFt(-1), MToFt(2)), new XYZ(MToFt(3), MToFt(2), 0)),
        };
        // Each case creates the same rectangular floor at p. It then cuts every loop of its
        // outline as a shaft opening after moving the loop by p plus the case offset. Only the
        // octagon case has a nonzero offset, of (3, 2) m. The offsets passed in are −1 m and 2 m,
        // except 5 m for the polyline.
        return cases.Select(c => (c.Label, (Func<XYZ, Element?>)(p =>
        {
            var floor = CreateFloor(new List<CurveLoop> { MakeRectCurveLoop(p, MToFt(SlabLength), MToFt(SlabWidth)) }, true);
            foreach (var loop in c.Case.Loops)
                CreateShaftOpening(CurveLoop.CreateViaTransform(loop, Transform.CreateTranslation(p + c.Offset)), c.Case.BaseOffset, c.Case.TopOffset);
            return floor;
        }))).ToList();
    }

    // ── 第 11 类：多跨梁 ──

    private List<(string, Func<XYZ, Element?>)> CreateAdvancedReinforcementSpanForRebarAliasTestCases()
    {
        // Two- and three-span cases; the label is TC_ADVANCED_SPANS with the span count appended.
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_ADVANCED_SPANS + 2, p => CreateSpans(p, 2)),
            (UiRes.GenerateRebarTestModel.TC_ADVANCED_SPANS + 3, p => CreateSpans(p, 3)),
        };
    }

    /// <summary>柱上连续梁：每个支座一根柱，梁位于上一标高</summary>
    private Element? CreateSpans(XYZ origin, int spans)
    {
        // Returns null without creating anything if either the column or the beam type is missing.
        // With s = Spacing/2 and spans = 2, columns stand at 0, s and 2s along X (spans + 1 in
        // all). One beam 3 m up then runs from origin to 2s on levelWithNonPhysic.
        if (columnSymbol == null || beamSymbol == null) return null;
        for (int i = 0; i <= spans; i++)
            doc.Create.NewFamilyInstance(origin + new XYZ(i * MToFt(Spacing / 2), 0, 0), columnSymbol, levelNonPhysic, StructuralType.Column);
        var top = new XYZ(0, 0, MToFt(3));
        return CreateBeam(origin + top, origin + top + new XYZ(spans * MToFt(Spacing / 2), 0, 0), beamSymbol, levelWithNonPhysic);
    }
}
