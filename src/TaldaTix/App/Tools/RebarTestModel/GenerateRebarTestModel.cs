/*
 * Builds the elements of a rebar test model, one scenario per method, and returns the element each
 * scenario is built around. The scenarios include walls, structural and non-structural slabs,
 * foundation slabs, beams, and placed families. Each method takes an origin point, and every
 * coordinate is an offset from it, so the same case can be laid out anywhere. Extra elements such
 * as a second slab, a side wall, a beam or companion families are tagged through Mark, while the
 * returned element is the one the case is about. All methods work on the shared doc, TestLevel and
 * TestWallType, so a document and a test level must be in place before any of them runs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

public partial class GenerateRebarTestModel : RevitBaseCommand
{
    private Element CreateWallWithDoorAndWindow(XYZ origin)
    {
        var wall = CreateTestWall(origin, true);
        var doorSymbol = FindFamily(BuiltInCategory.OST_Doors);
        var windowSymbol = FindFamily(BuiltInCategory.OST_Windows);
        // Fails only when neither family is found; if just one category has a symbol, the wall is
        // still built with that single insert.
        if (doorSymbol == null && windowSymbol == null)
        {
            throw new InvalidOperationException(Strings.zv.qib());
        }

        if (doorSymbol != null)
        {
            // Both inserts sit on the x axis from the origin, the door 1.5 along and the window
            // 4.2 along, so they do not overlap in plan.
            doc.Create.NewFamilyInstance(origin + new XYZ(Ft(1.5), 0, 0), doorSymbol, wall, TestLevel, StructuralType.NonStructural);
        }

        if (windowSymbol != null)
        {
            var window = doc.Create.NewFamilyInstance(origin + new XYZ(Ft(4.2), 0, 0), windowSymbol, wall, TestLevel, StructuralType.NonStructural);
            // The null-conditional call means a window type without a sill height parameter is
            // placed at its default sill and gives no error.
            window.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM)?.Set(Ft(0.9));
        }

        return wall;
    }

    private Element CreateRectangularSlab(XYZ origin)
    {
        var outline = Rectangle(origin, Ft(6), Ft(4));
        return CreateFloor(new List<CurveLoop> { outline }, true, null, 0, null);
    }

    private Element CreateSlabWithOpenings(XYZ origin)
    {
        // The six points trace an L shape: the 6 by 4 rectangle minus its upper-right part (x from
        // 3 to 6, y from 2 to 4).
        var outer = CurveLoop.Create(BoundaryPoints(new List<XYZ>
        {
            origin,
            origin + new XYZ(Ft(6), 0, 0),
            origin + new XYZ(Ft(6), Ft(2), 0),
            origin + new XYZ(Ft(3), Ft(2), 0),
            origin + new XYZ(Ft(3), Ft(4), 0),
            origin + new XYZ(0, Ft(4), 0)
        }));
        // Its corner at (0.8, 0.8) with sizes 1 and 1.5 reaches x 1.8 and y 2.3, which stays
        // inside the left leg of the L (x below 3).
        var hole = Rectangle(origin + new XYZ(Ft(0.8), Ft(0.8), 0), Ft(1), Ft(1.5));
        var cutout = Rectangle(origin + new XYZ(Ft(4.5), Ft(1), 0), Ft(0.4));
        return CreateFloor(new List<CurveLoop> { outer, hole, cutout }, true, null, 0, null);
    }

    private Element CreateSlopedSlab(XYZ origin)
    {
        // The slope line runs at y = 2 across the full 6-unit width, through the middle of the
        // 4-deep outline; 0.1 is passed as the slope value.
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, Line.CreateBound(origin + new XYZ(0, Ft(2), 0), origin + new XYZ(Ft(6), Ft(2), 0)), 0.1, null);
        return floor;
    }

    private Element CreateShapedSlab(XYZ origin)
    {
        return CreateFloor(new List<CurveLoop> { SquarePoints(origin) }, true, null, 0, null);
    }

    private Element CreateSplitSlab(XYZ origin)
    {
        var left = Rectangle(origin, Ft(2.5), Ft(4));
        var right = Rectangle(origin + new XYZ(Ft(3.5), 0, 0), Ft(2.5), Ft(4));
        // The two rectangles are handed to one floor call, with a gap from x 2.5 to x 3.5 between
        // them.
        var floor = CreateFloor(new List<CurveLoop> { left, right }, true, null, 0, null);
        return floor;
    }

    private Element CreateSlabWithFramedOpening(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        // The center at (3, 2) is the midpoint of the 6 by 4 outline.
        FrameRect(floor, origin + new XYZ(Ft(3), Ft(2), 0), Ft(0.3));
        return floor;
    }

    private Element CreateSlopedShapedSlab(XYZ origin)
    {
        // Same slope line as CreateSlopedSlab, but on the SquarePoints outline and with 0.15 as
        // the slope value.
        return CreateFloor(new List<CurveLoop> { SquarePoints(origin) }, true, Line.CreateBound(origin + new XYZ(0, Ft(2), 0), origin + new XYZ(Ft(6), Ft(2), 0)), 0.15, null);
    }

    private Element CreateNonStructuralSlab(XYZ origin)
    {
        // The only floor case here that passes false as the second argument, in place of true.
        return CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, false, null, 0, null);
    }

    private Element CreateSlabWithRotatedOpening(XYZ origin)
    {
        var center = origin + new XYZ(Ft(1.6), Ft(2), 0);
        // The unit vector at 30 degrees is (cos 30°, sin 30°) ≈ (0.866, 0.5). Turning it a quarter
        // turn counterclockwise gives the normal (−0.5, 0.866).
        var axis = new XYZ(Math.Cos(Math.PI / 6), Math.Sin(Math.PI / 6), 0);
        var normal = new XYZ(-axis.Y, axis.X, 0);
        // The corners are ±0.6 along the axis and ±0.4 along the normal, so the hole is 1.2 by 0.8
        // and turned 30°. Around the center (1.6, 2) it reaches about x 0.88 to 2.32 and y 1.35 to
        // 2.65, clear of the other holes at x 3.8 and beyond.
        var rotatedHole = CurveLoop.Create(BoundaryPoints(new List<XYZ>
        {
            center - axis * Ft(0.6) - normal * Ft(0.4),
            center + axis * Ft(0.6) - normal * Ft(0.4),
            center + axis * Ft(0.6) + normal * Ft(0.4),
            center - axis * Ft(0.6) + normal * Ft(0.4)
        }));
        var outer = Rectangle(origin, Ft(6), Ft(4));
        var hole = Rectangle(origin + new XYZ(Ft(3.8), Ft(0.3), 0), Ft(1.6), Ft(1));
        // A 0.15 by 0.15 loop, much smaller than the other openings in this slab.
        var smallHole = Rectangle(origin + new XYZ(Ft(4.5), Ft(3), 0), Ft(0.15), Ft(0.15));
        return CreateFloor(new List<CurveLoop> { outer, rotatedHole, hole, smallHole }, true, null, 0, null);
    }

    private Element CreateStackedSlabs(XYZ origin)
    {
        var shaft = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        // A second floor on the same outline; raising it by 3 through the height-above-level
        // parameter puts it above the first.
        var opening = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        // get_Parameter is used without a null check here, so a floor type without this parameter
        // throws at this line.
        opening.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(Ft(3));
        Mark(opening, Strings.zv.qic());
        // This rectangle starts at y −0.5, so part of it lies outside the slab outline, which
        // starts at y 0.
        FrameRect(Rectangle(origin + new XYZ(Ft(1.5), Ft(-0.5), 0), Ft(1.2), Ft(1.3)), Ft(-1), Ft(2));
        FrameRect(Rectangle(origin + new XYZ(Ft(3.8), Ft(1.8), 0), Ft(1.2), Ft(1)), Ft(-1), Ft(5));
        // The lower floor is returned, and the raised one is reachable only through its Mark.
        return shaft;
    }

    private bool IsAboveLevel(Level level)
    {
        // The comparison is strict, so a level at the same elevation as TestLevel counts as not
        // above.
        return level.Elevation > TestLevel.Elevation;
    }

    private Element CreateFamilyCase1(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyd()), origin, 0);
    }

    private Element CreateFamilyCase2(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pye()), origin, 0);
    }

    private Element CreateRotatedFamilyCase2(XYZ origin)
    {
        // Same family as CreateFamilyCase2, turned by π/6 (30°) in place of 0.
        return FurnishFamily(FindFamily(Strings.zv.pye()), origin, Math.PI / 6);
    }

    private Element CreateFamilyCase3(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyf()), origin, 0);
    }

    private Element CreateFamilyCase4(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyg()), origin, 0);
    }

    private Element CreateFamilyCase5(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyh()), origin, 0);
    }

    private Element CreateFamilyCase6(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyi()), origin, 0);
    }

    private Element CreateFamilyCase2WithTrench(XYZ origin)
    {
        var vCoupler = FurnishFamily(FindFamily(Strings.zv.pye()), origin, 0);
        CreateTrench(origin + new XYZ(Ft(1), Ft(2), 0));
        // The family instance is returned, not the trench placed one unit across and two up from
        // it.
        return vCoupler;
    }

    private Element CreateFamilyCase7(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyj()), origin, 0);
    }

    private Element CreateFamilyCase8(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyk()), origin, 0);
    }

    private Element CreateFamilyCase9(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyl()), origin, 0);
    }

    private Element CreateFamilyCase10(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pym()), origin, 0);
    }

    private Element CreateFamilyGroup(XYZ origin)
    {
        // Three instances on the line y = 2, at x 1, 4 and 7. Only the first is left unmarked and
        // returned, and the other two carry different marks.
        var eb1 = PlaceFamilyInstance(FindFamily(Strings.zv.pyd()), origin + new XYZ(Ft(1), Ft(2), 0), 0);
        Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pyd()), origin + new XYZ(Ft(7), Ft(2), 0), 0), Strings.zv.qid());
        Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pyn()), origin + new XYZ(Ft(4), Ft(2), 0), 0), Strings.zv.qie());
        return eb1;
    }

    private Element CreateFamilyCase11(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyo()), origin, 0);
    }

    private Element CreateFamilyCase12(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyp()), origin, 0);
    }

    private Element CreateFamilyCase13(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyq()), origin, 0);
    }

    private Element CreateFamilyCase14(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyr()), origin, 0);
    }

    private Element CreateFamilyCase15(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pys()), origin, 0);
    }

    private Element CreateFamilyCase16(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyt()), origin, 0);
    }

    private Element CreateFamilyCase17(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyu()), origin, 0);
    }

    private Element CreateFamilyCase18(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyv()), origin, 0);
    }

    private Element CreateFamilyCase19(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyw()), origin, 0);
    }

    private Element CreateFamilyCase20(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyx()), origin, 0);
    }

    private Element CreateFamilyCase21(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyy()), origin, 0);
    }

    private Element CreateFamilyCase22(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pyz()), origin, 0);
    }

    private Element CreateFamilyCase23(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pza()), origin, 0);
    }

    private Element CreateFamilyCase24(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pzb()), origin, 0);
    }

    private Element CreateFamilyCase25(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.pzc()), origin, 0);
    }

    private Element CreateFamilyCase26(XYZ origin)
    {
        return FurnishFamily(FindFamily(Strings.zv.qif()), origin, 0);
    }

    private Element CreateWallFoundation(XYZ origin)
    {
        return FurnishHost(CreateTestWall(origin, true));
    }

    private Element CreateWallFoundationsAtCorner(XYZ origin)
    {
        var wall = CreateTestWall(origin, true);
        // The side wall starts at the main wall's x = 6 and runs 4 in y, so the two walls form a
        // corner when the test wall runs along x from the origin.
        var sideWall = Wall.Create(doc, Line.CreateBound(origin + new XYZ(Ft(6), 0, 0), origin + new XYZ(Ft(6), Ft(4), 0)), TestWallType.Id, TestLevel.Id, Ft(3), 0, false, true);
        var foundation = FurnishHost(wall);
        // Both walls get a foundation, but only the side wall's is marked, and the main wall's is
        // returned.
        Mark(FurnishHost(sideWall), Strings.zv.qam());
        return foundation;
    }

    private Element CreateDiagonalWallFoundation(XYZ origin)
    {
        // The wall runs along (5, 3), about 31° off the x axis, with length √34 ≈ 5.83.
        return FurnishHost(Wall.Create(doc, Line.CreateBound(origin, origin + new XYZ(Ft(5), Ft(3), 0)), TestWallType.Id, TestLevel.Id, Ft(3), 0, false, true));
    }

    private Element CreateFoundationWallFooting(XYZ origin)
    {
        return FurnishHost(CreateFoundationWall(origin, false));
    }

    private Element CreateFoundationSlab(XYZ origin)
    {
        // The foundation slabs use the one-argument CreateFloor overload, not the five-argument
        // call used for the slabs above.
        return CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(8), Ft(6)) });
    }

    private Element CreateFoundationSlabWithOpening(XYZ origin)
    {
        // The second loop, 2 by 2 from (3, 2), reaches (5, 4) inside the 8 by 6 outline and forms
        // the opening.
        return CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(8), Ft(6)), Rectangle(origin + new XYZ(Ft(3), Ft(2), 0), Ft(2), Ft(2)) });
    }

    private Element CreateLShapedFoundationSlab(XYZ origin)
    {
        // The points trace an L: the 8 by 6 rectangle minus its upper-right quarter-like area, x
        // from 4 to 8 and y from 3 to 6.
        return CreateFloor(new List<CurveLoop>
        {
            CurveLoop.Create(BoundaryPoints(new List<XYZ>
            {
                origin,
                origin + new XYZ(Ft(8), 0, 0),
                origin + new XYZ(Ft(8), Ft(3), 0),
                origin + new XYZ(Ft(4), Ft(3), 0),
                origin + new XYZ(Ft(4), Ft(6), 0),
                origin + new XYZ(0, Ft(6), 0)
            }))
        });
    }

    private Element CreateFoundationSlabWithFourFamilies(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(8), Ft(6)) });
        // The points are raw numbers, and each component goes through Ft below. Their x values 2
        // and 6 and y values 1.5 and 4.5 sit at one quarter and three quarters of the 8 by 6
        // outline.
        var pts = new[] { new XYZ(2, 1.5, 0), new XYZ(6, 1.5, 0), new XYZ(2, 4.5, 0), new XYZ(6, 4.5, 0) };
        foreach (var xyz in pts)
        {
            // FindFamily runs once per point, and all four instances get the same mark.
            Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pze()), origin + new XYZ(Ft(xyz.X), Ft(xyz.Y), 0), 0), Strings.zv.qig());
        }

        return floor;
    }

    private Element CreateFoundationSlabWithCenterFamily(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(8), Ft(6)) });
        // (4, 3) is the midpoint of the 8 by 6 outline.
        Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pzf()), origin + new XYZ(Ft(4), Ft(3), 0), 0), Strings.zv.qih());
        return floor;
    }

    private Element CreateFoundationSlabWithEdgeFamilies(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(8), Ft(6)) });
        // Both instances sit at mid-width x = 4, one unit in from the lower edge (y 1) and from
        // the upper edge (y 5), and share one mark.
        Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pzg()), origin + new XYZ(Ft(4), Ft(1), 0), 0), Strings.zv.qii());
        Mark(PlaceFamilyInstance(FindFamily(Strings.zv.pzg()), origin + new XYZ(Ft(4), Ft(5), 0), 0), Strings.zv.qii());
        return floor;
    }

    private Element CreateSlabWithNotchedEdge(XYZ origin)
    {
        // The bottom edge has a notch from x 2 to x 3.5 that is 0.6 deep. The corner from (5, 0)
        // to (6, 1) is cut on a diagonal, and the points then close around the top.
        var boundaryPoints = BoundaryPoints(new List<XYZ>
        {
            origin,
            origin + new XYZ(Ft(2), 0, 0),
            origin + new XYZ(Ft(2), Ft(0.6), 0),
            origin + new XYZ(Ft(3.5), Ft(0.6), 0),
            origin + new XYZ(Ft(3.5), 0, 0),
            origin + new XYZ(Ft(5), 0, 0),
            origin + new XYZ(Ft(6), Ft(1), 0),
            origin + new XYZ(Ft(6), Ft(4), 0),
            origin + new XYZ(0, Ft(4), 0)
        });
        return CreateFloor(new List<CurveLoop> { CurveLoop.Create(boundaryPoints) }, true, null, 0, null);
    }

    private Element CreateSteppedSlab(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(3), Ft(4)) }, true, null, 0, null);
        // The second 3 by 4 part starts at x 3, right where the first one ends, so the two parts
        // share an edge.
        var floor2 = CreateFloor(new List<CurveLoop> { Rectangle(origin + new XYZ(Ft(3), 0, 0), Ft(3), Ft(4)) }, true, null, 0, null);
        // The negative height drops the second part 0.3 below the first, which makes the step.
        floor2.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(Ft(-0.3));
        Mark(floor2, Strings.zv.qij());
        return floor;
    }

    private Element CreateSlabWithEdgeBeam(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        // The beam runs the full 6-unit length at y 0.1, just inside the slab's lower edge.
        var beam = CreateBeam(origin + new XYZ(0, Ft(0.1), 0), origin + new XYZ(Ft(6), Ft(0.1), 0), BeamType(200, 600), null);
        // The integer 3 is passed to the Z justification parameter as it stands.
        SetParameter(beam, BuiltInParameter.Z_JUSTIFICATION, 3);
        Mark(beam, Strings.zv.qik());
        return floor;
    }

    private Element CreateSlabWithJoinedBeam(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        var beam = CreateBeam(origin + new XYZ(0, Ft(0.15), 0), origin + new XYZ(Ft(6), Ft(0.15), 0), BeamType(300, 600), null);
        Mark(beam, Strings.zv.qil());
        // Regenerating first gives the new floor and beam their geometry before the join check and
        // the join use it.
        doc.Regenerate();
        // The check means an already joined pair is left as it is, and JoinGeometry is not called
        // a second time.
        if (!JoinGeometryUtils.AreElementsJoined(doc, floor, beam))
        {
            JoinGeometryUtils.JoinGeometry(doc, floor, beam);
        }

        return floor;
    }

    private Element CreateSlabWithParapetWall(XYZ origin)
    {
        var floor = CreateFloor(new List<CurveLoop> { Rectangle(origin, Ft(6), Ft(4)) }, true, null, 0, null);
        // A 1.1-high wall from MiscWallType(150) runs along the slab's lower edge at y 0.075.
        Mark(Wall.Create(doc, Line.CreateBound(origin + new XYZ(0, Ft(0.075), 0), origin + new XYZ(Ft(6), Ft(0.075), 0)), MiscWallType(150).Id, TestLevel.Id, Ft(1.1), 0, false, true), Strings.zv.qim());
        return floor;
    }

    private Element CreateSlabBesideWall(XYZ origin)
    {
        // The wall's base offset is −3 with a height of 3, so it spans from 3 below the level up
        // to the level.
        Mark(Wall.Create(doc, Line.CreateBound(origin + new XYZ(0, Ft(4.1), 0), origin + new XYZ(Ft(6), Ft(4.1), 0)), TestWallType.Id, TestLevel.Id, Ft(3), Ft(-3), false, true), Strings.zv.qin());
        // The slab goes from y 2.5 to y 4.1 (2.5 + 1.6), which is the same y as the wall line, and
        // covers x from 1 to 5.
        return CreateFloor(new List<CurveLoop> { Rectangle(origin + new XYZ(Ft(1), Ft(2.5), 0), Ft(4), Ft(1.6)) }, true, null, 0, null);
    }

    private Element CreateWall(XYZ origin)
    {
        return CreateTestWall(origin, true);
    }

    private Element CreateWallWithCrossWall(XYZ origin)
    {
        var wall = CreateTestWall(origin, true);
        // Same side-wall geometry as CreateWallFoundationsAtCorner, but no foundations are added,
        // and the cross wall is only marked.
        Mark(Wall.Create(doc, Line.CreateBound(origin + new XYZ(Ft(6), 0, 0), origin + new XYZ(Ft(6), Ft(4), 0)), TestWallType.Id, TestLevel.Id, Ft(3), 0, false, true), Strings.zv.qio());
        return wall;
    }
}
