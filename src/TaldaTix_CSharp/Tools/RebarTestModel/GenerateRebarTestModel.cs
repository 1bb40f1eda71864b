/*
 * Builds a grid of Revit test elements (walls, floors, framing, openings and rebar hosts) to the
 * right of whatever walls and floors the model already holds. Execute picks a base level and an
 * origin, then gathers lists of label-and-factory pairs. It runs each factory at a row and column
 * position inside its own sub-transaction and keeps a message for each case that fails. The shared
 * type, material and level fields are assigned in Execute before any factory runs, so the
 * factories depend on that order. A dialog then reports how many cases succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

[Transaction(TransactionMode.Manual)]
public partial class GenerateRebarTestModel : RevitBaseCommand
{
    /// <summary>
    /// Sizes and layout steps are in metres and go through MToFt before use; Spacing is the column
    /// step shared by most rows.
    /// </summary>
    private const double Spacing = 10d;
    private const double WallLength = 6d;
    private const double WallHeight = 3d;
    private const double SlabLength = 6d;
    private const double SlabWidth = 4d;
    /// <summary>
    /// Wider column steps for the slab-shape row (16 m), the host row (20 m) and the eleventh
    /// category (14 m), so larger cases do not overlap.
    /// </summary>
    private const double ShapeSlabSpacing = 16d;
    private const double HostSpacing = 20d;
    private const double AdvancedSpacing = 14d;
    private const double ScaleRatio = 1.2;

    /// <summary>
    /// Base level for walls, floors and openings; it is assigned first in Execute and later
    /// dereferenced with the null-forgiving operator.
    /// </summary>
    private Level? levelNonPhysic;
    private WallType? wallType;
    private FloorType? floorType;
    private ElementId? materialId;
    private ElementId? secondaryMaterialId;
    private WallFoundationType? foundationType;
    private FloorType? floorType2;
    /// <summary>
    /// Extra levels made by CreateLevel(3.0) and CreateLevel(6.0) within the main transaction.
    /// </summary>
    private Level? levelWithNonPhysic;
    private Level? levelWithNonPhysic2;
    private FamilySymbol? beamSymbol;
    private FamilySymbol? columnSymbol;

    /// <summary>米 → 英尺</summary>
    private static double MToFt(double value) => UnitBaseUtils.MmToFt(value * 1000);

    public override IRevitBaseCommandResult Execute()
    {
        // Uses the active plan view's level, or else the lowest level in the model; the result is
        // null only when neither gives a level.
        var level = (doc.ActiveView as ViewPlan)?.GenLevel
                    ?? new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).FirstOrDefault();
        levelNonPhysic = level;

        if (levelNonPhysic == null)
            return this.ErrorResult(UiRes.Common.MSG_NO_ACTIVE_PLAN_VIEW);

        // The origin is computed before anything is created, so the new elements do not push it
        // further right.
        var origin = CalcModelOrigin();

        // ── 构造各类测试用例 ──
        var wallTestCases = CreateWallCurveTestCases();
        var wallLocTestCases = CreateWallLocationLineTestCases();
        var structFraming = CreateStructuralFramingTestCases();
        var shapeWalls = CreateShapeWallTestCases();
        var beams3d = CreateBeamTestCases();
        var slabs = CreateSlabTestCases();
        var shapeSlabs = CreateSlabShapeEditTestCases();
        var interiorSlabs = CreateInteriorFloorTestCases();
        var hosts = CreateRebarHostTestCases();
        var openings = CreateOpeningFaceTestCases();
        var advancedReinforcementSpanForRebarAlias = CreateAdvancedReinforcementSpanForRebarAliasTestCases();

        var createdNames = new List<string>();

        InitTypes();
        EnsurePhysicalModelExists();
        materialId = GetOrCreateMaterial(UiRes.GenerateRebarTestModel.MAT_CONCRETE, UiRes.GenerateRebarTestModel.MAT_CONCRETE, UiRes.GenerateRebarTestModel.TYPE_RC200);
        secondaryMaterialId = GetOrCreateMaterial(UiRes.GenerateRebarTestModel.MAT_SECONDARY, UiRes.GenerateRebarTestModel.MAT_SECONDARY_CLASS, null);

        // 单一事务：创建类型、标高及第 1-10 类测试构件
        t.Start(UiRes.GenerateRebarTestModel.TXN_CREATE_PHYSICAL);
        // Wall and floor types are required by most factories; if either is null, the transaction
        // is rolled back and the command stops.
        wallType = CreateWallType(materialId);
        floorType = CreateFloorType(materialId);
        if (wallType == null || floorType == null)
        {
            t.RollBack();
            return this.ErrorResult(UiRes.GenerateRebarTestModel.ERR_MODEL_CREATE_FAILED);
        }
        // The foundation type, second floor type and extra levels are not checked, so a null here
        // only makes the cases that use them fail.
        foundationType = CreateFoundationType(materialId);
        floorType2 = CreateFloorType2(materialId);
        levelWithNonPhysic = CreateLevel(3.0);
        levelWithNonPhysic2 = CreateLevel(6.0);
        InitAdditionalType();

        // ── 布局：第 1-10 类逐行排布 ──
        for (int i = 0; i < wallTestCases.Count; i++)
            CreateAndLabelElement(wallTestCases[i], origin + new XYZ(i * MToFt(Spacing), 0, 0), createdNames);

        // Rows are stacked along Y at 0, 12, 24, 36, 48, 58, 70, 82, 94 and 112 m, and cases in a
        // row step along X; for example, the third case (i = 2) sits 20 m right of the origin.
        for (int i = 0; i < wallLocTestCases.Count; i++)
            CreateAndLabelElement(wallLocTestCases[i], origin + new XYZ(i * MToFt(Spacing), MToFt(12), 0), createdNames);

        for (int i = 0; i < structFraming.Count; i++)
            CreateAndLabelElement(structFraming[i], origin + new XYZ(i * MToFt(Spacing), MToFt(24), 0), createdNames);

        for (int i = 0; i < shapeWalls.Count; i++)
            CreateAndLabelElement(shapeWalls[i], origin + new XYZ(i * MToFt(Spacing), MToFt(36), 0), createdNames);

        for (int i = 0; i < beams3d.Count; i++)
            CreateAndLabelElement(beams3d[i], origin + new XYZ(i * MToFt(Spacing), MToFt(48), 0), createdNames);

        for (int i = 0; i < slabs.Count; i++)
            CreateAndLabelElement(slabs[i], origin + new XYZ(i * MToFt(Spacing), MToFt(58), 0), createdNames);

        for (int i = 0; i < shapeSlabs.Count; i++)
            CreateAndLabelElement(shapeSlabs[i], origin + new XYZ(i * MToFt(ShapeSlabSpacing), MToFt(70), 0), createdNames);

        for (int i = 0; i < interiorSlabs.Count; i++)
            CreateAndLabelElement(interiorSlabs[i], origin + new XYZ(i * MToFt(Spacing), MToFt(82), 0), createdNames);

        // The host row uses 20 m columns and leaves an 18 m gap (94 to 112 m) before the openings
        // row.
        for (int i = 0; i < hosts.Count; i++)
            CreateAndLabelElement(hosts[i], origin + new XYZ(i * MToFt(HostSpacing), MToFt(94), 0), createdNames);

        for (int i = 0; i < openings.Count; i++)
            CreateAndLabelElement(openings[i], origin + new XYZ(i * MToFt(Spacing), MToFt(112), 0), createdNames);

        // Categories 1 to 10 are committed together; any single case that failed was already
        // rolled back by its own sub-transaction.
        t.Commit();

        // ── 第 11 类：在主事务提交后创建 ──
        t.Start(UiRes.GenerateRebarTestModel.TXN_CREATE_PHYSICAL);
        // The eleventh category runs in a second transaction, started after the first commit, on a
        // row at Y = 126 m.
        for (int i = 0; i < advancedReinforcementSpanForRebarAlias.Count; i++)
            CreateAndLabelElement(advancedReinforcementSpanForRebarAlias[i], origin + new XYZ(i * MToFt(AdvancedSpacing), MToFt(126), 0), createdNames);
        t.Commit();

        // createdNames holds only failure messages, so successes are the total minus that count;
        // for example, 60 cases with 2 failures report 58.
        var totalTestCases = wallTestCases.Count + wallLocTestCases.Count + structFraming.Count + shapeWalls.Count + beams3d.Count + slabs.Count +
                             shapeSlabs.Count + interiorSlabs.Count + hosts.Count + openings.Count + advancedReinforcementSpanForRebarAlias.Count;
        var successCount = totalTestCases - createdNames.Count;

        // The origin X is converted from feet to millimetres and then divided by 1000 to show
        // metres.
        var report = $"{UiRes.Common.FMT_GENERATE_PREFIX}{successCount}{UiRes.GenerateRebarTestModel.FMT_GENERATE_PARTIAL_MIDDLE}{totalTestCases}{UiRes.GenerateRebarTestModel.MSG_FORMAT_ORIGIN}{(UnitBaseUtils.FtToMm(origin.X) / 1000d).ToString(UiRes.Common.FMT_DECIMAL_OPTIONAL)}{UiRes.GenerateRebarTestModel.MSG_FORMAT_M}"
                     + Environment.NewLine + UiRes.GenerateRebarTestModel.MSG_REBAR_WARNING_SUFFIX;
        // Failure lines follow a blank line after the summary.
        if (createdNames.Any())
            report += $"{Environment.NewLine}{Environment.NewLine}{string.Join(Environment.NewLine, createdNames)}";
        BsDialog.Show(report, UiRes.Common.DLG_TITLE_INFO, BsTone.Info, null);

        return this.OkResult();
    }

    /// <summary>在子事务中创建单个测试构件并标注；失败时记录原因</summary>
    private void CreateAndLabelElement((string Label, Func<XYZ, Element?> Factory) testCase, XYZ pos, List<string> createdNames)
    {
        // Each case gets its own sub-transaction inside t, so a failing case discards only its own
        // changes and the outer transaction stays open.
        using var tx = new SubTransaction(doc);
        tx.Start();
        try
        {
            var elt = testCase.Factory(pos);
            // A factory that returns null counts as a failure without an exception, and anything
            // it created is rolled back.
            if (elt == null)
            {
                tx.RollBack();
                createdNames.Add(testCase.Label + UiRes.GenerateRebarTestModel.MSG_CREATE_NULL);
                return;
            }
            // Labelling happens before the commit, so an error while tagging also rolls back the
            // element itself.
            TaggedAndNote(elt, testCase.Label, pos);
            tx.Commit();
        }
        catch (Exception ex)
        {
            tx.RollBack();
            // The exception text is appended to the label so the report shows which case failed
            // and why.
            createdNames.Add(testCase.Label + UiRes.GenerateRebarTestModel.MSG_CREATE_EXCEPTION + ex.Message);
        }
    }

    private void TaggedAndNote(Element element, string label, XYZ pos)
    {
        // The Comments parameter gets the prefix plus the label; elements without that parameter
        // are skipped by the null-conditional call.
        element.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.Set(UiRes.GenerateRebarTestModel.LINE_TAG_PREFIX + label);

        // Text notes need a plan view, so other views get only the Comments value; the note sits
        // 1.5 m below the case position in Y.
        if (doc.ActiveView is ViewPlan vp)
            TextNote.Create(doc, vp.Id, pos - new XYZ(0, MToFt(1.5), 0), label, doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType));
    }

    private XYZ CalcModelOrigin()
    {
        // Passing null to get_BoundingBox gives model extents, and elements without a box are
        // dropped.
        var existing = new FilteredElementCollector(doc).WherePasses(new LogicalOrFilter(new ElementClassFilter(typeof(Wall)), new ElementClassFilter(typeof(Floor))))
            .Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
        // With no existing walls or floors, the origin is (0, 0) at the base level's elevation.
        if (!existing.Any()) return new XYZ(0, 0, levelNonPhysic!.Elevation);

        var maxX = existing.Max(b => b.Max.X);
        var minY = existing.Min(b => b.Min.Y);
        // Starts 10 m to the right of the furthest existing X and at the lowest existing Y; for
        // example, a max X of 50 ft gives about 82.8 ft.
        return new XYZ(maxX + MToFt(Spacing), minY, levelNonPhysic!.Elevation);
    }

    /// <summary>
    /// Each label is used for the Comments value, the text note and any failure message.
    /// </summary>
    private List<(string, Func<XYZ, Element?>)> CreateWallCurveTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_ID, MakeCurveWall),
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_SHARP, MakeCurveWallSharp),
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_COMPOUND, MakeCurveWallCompound),
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_POLY, MakeCurveWallPolygon),
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_LOC, CreateWallLocationLineCurveWall),
            (UiRes.GenerateRebarTestModel.TC_WALL_CURVE_SHAPE, MakeGenericWallCurve2),
            (UiRes.GenerateRebarTestModel.TC_WALL_ARC, MakeArc2DWall),
            (UiRes.GenerateRebarTestModel.TC_WALL_ARC_LINE, MakeArcWallLine),
            (UiRes.GenerateRebarTestModel.TC_WALL_ARC_ARC, MakeArcWallArc),
            (UiRes.GenerateRebarTestModel.TC_WALL_ARC_COMPOUND, MakeArcWallCompound),
        };
    }

    private FamilySymbol? FirstSymbol(BuiltInCategory cat)
    {
        // Takes the first symbol in collector order and activates it if needed, since Revit
        // requires an active symbol before placement; returns null when the category has none.
        var stype = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(cat).Cast<FamilySymbol>().FirstOrDefault();
        if (stype != null && !stype.IsActive) stype.Activate();
        return stype;
    }

    /// <summary>直线墙</summary>
    private Wall MakeWall(XYZ start, bool structural)
    {
        // A 6 m line along +X from start, 3 m high, with zero base offset and no flip, on the base
        // level.
        var wall = Wall.Create(doc, Line.CreateBound(start, start + new XYZ(MToFt(WallLength), 0, 0)),
            wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, false, structural);
        return wall;
    }

    /// <summary>弧墙（四分之一圆弧）</summary>
    private Wall MakeArcWall(XYZ start, bool flip)
    {
        double r = MToFt(5);
        // The centre lies r below start and the arc spans 0 to 90°, so it runs from start + (5 m,
        // −5 m) round to start itself.
        var arc = Arc.Create(start + new XYZ(0, -r, 0), r, 0, Math.PI / 2, XYZ.BasisX, XYZ.BasisY);
        var wall = Wall.Create(doc, arc, wallType!.Id, levelNonPhysic!.Id, MToFt(WallHeight), 0, flip, true);
        return wall;
    }

    private List<(string, Func<XYZ, Element?>)> CreateWallLocationLineTestCases()
    {
        return new List<(string, Func<XYZ, Element?>)>
        {
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_01, MakeWallLocationLineCase01),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_02, MakeWallLocationLineCase02),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_03, MakeWallLocationLineCase03),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_04, MakeWallLocationLineCase04),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_05, MakeWallLocationLineCase05),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_06, MakeWallLocationLineCase06),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_07, MakeWallLocationLineCase07),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_08, MakeWallLocationLineCase08),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_09, MakeWallLocationLineCase09),
            (UiRes.GenerateRebarTestModel.TC_WALL_LOCATION_LINE_10, MakeWallLocationLineCase10),
        };
    }

    /// <summary>竖井洞口：底部为当前标高，顶部为其上最近标高</summary>
    private void CreateShaftOpening(CurveLoop loop, double baseOffset, double topOffset)
    {
        // The document is regenerated before levels are queried and the opening is placed.
        doc.Regenerate();
        // Takes the nearest level accepted by IsUpperLevel and falls back to the base level when
        // none qualifies.
        var topLevel = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>()
            .Where(IsUpperLevel).OrderBy(l => l.Elevation).FirstOrDefault() ?? levelNonPhysic;
        var opening = doc.Create.NewOpening(levelNonPhysic, topLevel, ToCurveArray(loop));
        // Setting the top constraint to an invalid id unties the height from a level, so the top
        // and base offsets set next take effect.
        opening.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE)?.Set(ElementId.InvalidElementId);
        SetDoubleParameter(opening, BuiltInParameter.WALL_TOP_OFFSET, topOffset);
        SetDoubleParameter(opening, BuiltInParameter.WALL_BASE_OFFSET, baseOffset);
    }

    private Floor CreateFloor(List<CurveLoop> loops, bool structural, Line? slopeArrow = null, double slope = 0, Level? level = null)
    {
        // Uses the base level when no level is passed; the slope arrow and slope are optional.
        var floorLevel = level ?? levelNonPhysic;
        return Floor.Create(doc, loops, floorType!.Id, floorLevel!.Id, structural, slopeArrow, slope);
    }

    /// <summary>楼板形状编辑：添加一个点并设置其偏移</summary>
    private void AddSlabShapePoint(Floor floor, XYZ point, double offset)
    {
        // The floor is regenerated before its shape editor is enabled; the point is added first
        // and then its vertex is moved by the offset.
        doc.Regenerate();
        var editor = floor.GetSlabShapeEditor();
        editor.Enable();
        var vertex = editor.AddPoint(point);
        editor.ModifySubElement(vertex, offset);
    }

    /// <summary>矩形 + 顶部圆弧轮廓</summary>
    private static CurveLoop MakeArcTopLoop(XYZ origin)
    {
        // A 6 × 4 m rectangle whose top edge is replaced by an arc through (3, 5.5) m, rising 1.5
        // m above the straight edge.
        var p0 = origin;
        var p1 = origin + new XYZ(MToFt(SlabLength), 0, 0);
        var p2 = origin + new XYZ(MToFt(SlabLength), MToFt(SlabWidth), 0);
        var p3 = origin + new XYZ(0, MToFt(SlabWidth), 0);
        return CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(p0, p1),
            Line.CreateBound(p1, p2),
            Arc.Create(p2, p3, origin + new XYZ(MToFt(3), MToFt(5.5), 0)),
            Line.CreateBound(p3, p0)
        });
    }

    private static OpeningCase MakeOpeningCase(List<CurveLoop> loops, double baseOffset, double topOffset) => new OpeningCase
    {
        Loops = loops,
        BaseOffset = baseOffset,
        TopOffset = topOffset
    };

    /// <summary>
    /// Centred on (cx, cy) in metres; for example, length 6 and thickness 0.2 put the corner at
    /// (−3, −0.1) m.
    /// </summary>
    private static List<CurveLoop> MakeRect(double length, double thickness, double cx = 0, double cy = 0)
        => new List<CurveLoop> { MakeRectCurveLoop(new XYZ(MToFt(cx - length / 2), MToFt(cy - thickness / 2), 0), MToFt(length), MToFt(thickness)) };

    private static List<CurveLoop> MakeLine(double length, double cx = 0, double cy = 0)
        => new List<CurveLoop> { MakeRectCurveLoop(new XYZ(MToFt(cx), MToFt(cy), 0), MToFt(length)) };

    /// <summary>由坐标序列构成的闭合多边形</summary>
    private static List<CurveLoop> MakePolyline(params double[] xy)
    {
        // Reads the values as x,y pairs in metres; an odd trailing value is dropped by the integer
        // division.
        var pts = Enumerable.ToList(Enumerable.Select(Enumerable.Range(0, xy.Length / 2), i => new XYZ(MToFt(xy[2 * i]), MToFt(xy[2 * i + 1]), 0)));
        return new List<CurveLoop> { CurveLoop.Create(ClosePath(pts)) };
    }

    /// <summary>正八边形轮廓</summary>
    private static List<CurveLoop> MakeOctagon(double size)
    {
        // Dividing by cos 22.5° makes size the width across flats; for example, size 2 gives
        // vertices about 1.082 from the centre, starting at angle 0 and stepping 45°
        // anticlockwise.
        double off = size / 2 / Math.Cos(Math.PI / 8); // 22.5°
        double[] verts = Enumerable.SelectMany(Enumerable.Range(0, 8), i =>
        {
            double ang = i * Math.PI / 4;
            double dx = Math.Cos(ang) * off, dy = Math.Sin(ang) * off;
            return new[] { dx, dy };
        }).ToArray();

        return MakePolyline(verts); // 8 点多边形
    }
}
