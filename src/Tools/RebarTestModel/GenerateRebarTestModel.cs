/*
 * Builds the fixtures of a Revit rebar test model. Each private Create method takes the origin of
 * its cell, places one wall, floor, column, beam or family instance relative to that point, and
 * returns the element the case is about. Companion elements the case needs, such as a second wall,
 * a stacked column or extra beam spans, go to AddTestCase under a TestCases key rather than being
 * returned. Offsets are wrapped in ToMm, so every fixture keeps the same layout within its own
 * cell. The methods read the shared fields doc, Level, UpperLevel, TopLevel and WallType, and
 * Revit accepts these creation calls only inside an open transaction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

public partial class GenerateRebarTestModel : RevitBaseCommand
{
    /// <summary>
    /// Returns the wall from CreateWallOnFace and also places a second, separate structural wall
    /// that is registered under WallAlongX.
    /// </summary>
    private Element CreateWallAlongX(XYZ origin)
    {
        var wall = CreateWallOnFace(origin, true);
        
        // The registered wall runs parallel to Y at x = 3, from (3, 0) to (3, 4) in ToMm units. It
        // has height ToMm(3), zero offset, is not flipped, and the last flag marks it structural.
        AddTestCase(
            Wall.Create(doc, Line.CreateBound(origin + new XYZ(ToMm(3d), 0, 0),
                origin + new XYZ(ToMm(3d), ToMm(4d), 0)), WallType.Id, Level.Id, ToMm(3d), 0, false, true),
            TestCases.WallAlongX);
        return wall;
    }

    /// <summary>
    /// Places the returned wall 2 units further along Y than CreateWallAlongX does. The registered
    /// companion wall uses the same line and settings as in that method, but under the WallAlongY
    /// key.
    /// </summary>
    private Element CreateWallAlongY(XYZ origin)
    {
        var wall = CreateWallOnFace(origin + new XYZ(0, ToMm(2d), 0), true);
        AddTestCase(
            Wall.Create(doc, Line.CreateBound(origin + new XYZ(ToMm(3d), 0, 0),
                origin + new XYZ(ToMm(3d), ToMm(4d), 0)), WallType.Id, Level.Id, ToMm(3d), 0, false, true),
            TestCases.WallAlongY);
        return wall;
    }

    /// <summary>
    /// The registered companion wall starts 6 units along X and leans 60 degrees from the X axis in
    /// plan.
    /// </summary>
    private Element CreateSlopedWallAlongX(XYZ origin)
    {
        var wall = CreateWallOnFace(origin, true);
        var start = origin + new XYZ(ToMm(6d), 0, 0);
        // The end offset is 4·cos(60°) = 2 along X and 4·sin(60°) ≈ 3.464 along Y, which gives a
        // wall 4 units long in plan.
        AddTestCase(
            Wall.Create(doc, Line.CreateBound(start,
                start + new XYZ(
                    ToMm(4 * System.Math.Cos(System.Math.PI / 3)),
                    ToMm(4 * System.Math.Sin(System.Math.PI / 3)), 0)), WallType.Id, Level.Id, ToMm(3d), 0, false, true),
            TestCases.SlopedWallAlongX);
        return wall;
    } 
    
    /// <summary>
    /// Builds two collinear walls with a 0.02 gap between them, from 0 to 2.99 and from 3.01 to 6
    /// along X. The first wall is returned and the second is registered as CrossedWallAlongY.
    /// </summary>
    private Element CreateCrossedWallAlongY(XYZ origin)
    {
        var wall1 =  Wall.Create(doc,
            Line.CreateBound(origin, origin + new XYZ(ToMm(2.99), 0, 0)), WallType.Id, Level.Id, ToMm(3d), 0, false, true);
        var wall2 = Wall.Create(doc, Line.CreateBound(origin + new XYZ(ToMm(3.01), 0, 0), origin + new XYZ(ToMm(6d), 0, 0)), WallType.Id, Level.Id, ToMm(3d), 0, false, true);
        // End index 1 of wall1 and end index 0 of wall2 are the two ends that face each other
        // across the gap. Disallowing joins there stops Revit from auto-joining and closing the
        // gap.
        WallUtils.DisallowWallJoinAtEnd(wall1, 1);
        WallUtils.DisallowWallJoinAtEnd(wall2, 0);
        AddTestCase(wall2, TestCases.CrossedWallAlongY);
        return wall1;
    }
    
    /// <summary>
    /// Uses the wall type from GetWallType(100d) rather than the shared WallType field. The wall is
    /// 6 long along X and 3 high.
    /// </summary>
    private Element CreateWallAlongMiterJoinVertex(XYZ origin)
    {
        return Wall.Create(doc, Line.CreateBound(origin, origin + new XYZ(ToMm(6d), 0, 0)), GetWallType(100d).Id, Level.Id, ToMm(3), 0, false, true);
    }
    
    /// <summary>
    /// Creates a structural wall from a closed profile in the vertical XZ plane through the origin
    /// rather than from a baseline, so its top edge can slope.
    /// </summary>
    private Element CreateWallAlongSlopedRoofVertex(XYZ origin)
    {
        // The points go bottom-left, bottom-right, top-right at height 2, then top-left at height
        // 3.5. The top edge therefore rises 1.5 over 6 units, from right to left.
        var wallProfile = new List<XYZ>
        {
            origin, 
            origin   + new XYZ(ToMm(6d), 0, 0),
            origin   + new XYZ(ToMm(6d), 0, ToMm(2d)),
            origin    + new XYZ(0, 0, ToMm(3.5)), 
        };
        return Wall.Create(doc, CreateCurveLoop(wallProfile), WallType.Id, Level.Id, true);
    }

    /// <summary>
    /// Stepped profile: the part from x = 3 to 6 stops at height 2 and the part from 0 to 3 reaches
    /// height 3, which gives a flat roof with one step.
    /// </summary>
    private Element CreateWallAlongFlatRoofVertex(XYZ origin)
    {
        var wallProfile = new List<XYZ>
        {
            origin,
            origin + new XYZ(ToMm(6d), 0, 0),
            origin + new XYZ(ToMm(6d), 0, ToMm(2d)),
            origin + new XYZ(ToMm(3d), 0, ToMm(2d)),
            origin + new XYZ(ToMm(3d), 0, ToMm(3d)),
            origin    + new XYZ(0, 0, ToMm(3d))
        };
        return Wall.Create(doc, CreateCurveLoop(wallProfile), WallType.Id, Level.Id, true);
    }

    /// <summary>
    /// The numbered slab variants differ only in the numeric second argument and in the two sizes
    /// passed to CreateRectangularFloorType.
    /// </summary>
    private Element CreateSlab(XYZ origin)
    {
        return CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
    }
    
    private Element CreateSlab2(XYZ origin)
    {
        return CreateFloor(origin, 6, CreateRectangularFloorType(400, 400));
    }
    
    private Element CreateSlab3(XYZ origin)
    {
        return CreateFloor(origin, 6, CreateRectangularFloorType(200, 300));
    }
    
    private Element CreateSlab4(XYZ origin)
    {
        return CreateFloor(origin, 4, CreateRectangularFloorType(100, 100));
    }
    private Element CreateSlab5(XYZ origin)
    {
        return CreateFloor(origin, 6, CreateRectangularFloorType(600, 1500));
    }

    private Element CreateSlab6(XYZ origin)
    {
        return CreateFloor(origin, 6, CreateRectangularFloorType(1200, 300));
    }

    
    /// <summary>
    /// Same type sizes as CreateSlab but with 0.6 as the second argument instead of 6.
    /// </summary>
    private Element CreateSlab7(XYZ origin)
    {
        return CreateFloor(origin, .6, CreateRectangularFloorType(300, 600));
    }

    private Element CreateSlab8(XYZ origin)
    {
        return CreateFloor(origin, 14, CreateRectangularFloorType(300, 700));
    }

    /// <summary>
    /// Uses the CreateFloor overload that takes start and end points. The end is raised 1.5 on Z
    /// over a run of 6 along X, both shifted 2 along Y.
    /// </summary>
    private Element CreateCranedSlab(XYZ origin)
    {
        return CreateFloor(origin + new XYZ(0, ToMm(2d), 0),
            origin + new XYZ(ToMm(6), ToMm(2d), ToMm(1.5d)),
            CreateRectangularFloorType(300, 600));
    }

    /// <summary>
    /// The end point lies 6·cos(30°) ≈ 5.196 along X and 6·sin(30°) = 3 along Y, so the floor runs
    /// 6 units at 30 degrees in plan, at constant height.
    /// </summary>
    private Element CreateSlopedFloorAlongX(XYZ origin)
    {
        return CreateFloor(origin,
            origin + new XYZ(ToMm(6 * System.Math.Cos(System.Math.PI / 6)),
                ToMm(6 * System.Math.Sin(System.Math.PI / 6)), 0),
            CreateRectangularFloorType(300, 600));
    }

    /// <summary>
    /// Each of the following slope variants creates the standard 300×600 floor and then changes one
    /// or two built-in parameters on it. The slope they test comes from those parameter values.
    /// </summary>
    private Element CreateSlopedSlabWithAngle(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        // PI / 12 radians is 15 degrees.
        SetAnyParameter(floor, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, System.Math.PI / 12);
        return floor;
    }
    
   
    private Element CreateSlopedSlabWithNumericSlope(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        // Y_JUSTIFICATION is set to 1 here. The next two variants use 3 and 2 together with a Y
        // offset.
        SetAnyParameter(floor, BuiltInParameter.Y_JUSTIFICATION, 1);
        return floor;
    }

    private Element CreateSlopedSlabWithHeightOffsetRatio(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        SetAnyParameter(floor, BuiltInParameter.Y_JUSTIFICATION, 3);
        SetLengthParameter(floor, BuiltInParameter.Y_OFFSET_VALUE, 0.2);
        return floor;
    }

    private Element CreateSlopedSlabAlongNegativeX(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        SetAnyParameter(floor, BuiltInParameter.Y_JUSTIFICATION, 2);
        SetLengthParameter(floor, BuiltInParameter.Y_OFFSET_VALUE, -0.3);
        return floor;
    }

    /// <summary>
    /// Same floor, but with Z_JUSTIFICATION set to 0 and a Z offset of 0.15 passed through
    /// SetLengthParameter.
    /// </summary>
    private Element CreateSlopedSlabAlongNegativeXWithHeightOffset(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        SetAnyParameter(floor, BuiltInParameter.Z_JUSTIFICATION, 0);
        SetLengthParameter(floor, BuiltInParameter.Z_OFFSET_VALUE, 0.15);
        return floor;
    }
    
    /// <summary>
    /// Sets different start and end extensions, +0.3 and −0.2, so the two ends of the element are
    /// changed unevenly.
    /// </summary>
    private Element CreateSlopedSlabWithVariedHeight(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        SetLengthParameter(floor, BuiltInParameter.START_EXTENSION, 0.3);
        SetLengthParameter(floor, BuiltInParameter.END_EXTENSION, -0.2);
        return floor;
    }

    /// <summary>
    /// Both end elevations get the same value, −0.5.
    /// </summary>
    private Element CreateSlopedSlabWithVariedHeight2(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        SetLengthParameter(floor, BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION, -0.5);
        SetLengthParameter(floor, BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION, -0.5);
        return floor;
    }

    /// <summary>
    /// Builds a floor and returns the result of CopyElementAlongDirection, which is given a point 3
    /// units along X and the X basis vector.
    /// </summary>
    private Element CreateFaceWall(XYZ origin)
    {
        return CopyElementAlongDirection(CreateFloor(origin, 6, CreateRectangularFloorType(300, 600)),
            origin + new XYZ(ToMm(3d), 0, 0), XYZ.BasisX);
    }

    private Element CreateAttachedElement(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        GetDependentElements(new Element[] { floor }); 
        return floor;
    }
    
    /// <summary>
    /// Uses the curve-based NewFamilyInstance overload with an Arc and StructuralType.Beam, so the
    /// rectangular type is placed along a curved path.
    /// </summary>
    private Element CreateCircularSlab(XYZ origin)
    {
        // Arc.Create takes start, end and a point on the arc. The chord runs from (0, 2) to (7,
        // 2), and the arc passes through (3.5, 3.5), so it bulges 1.5 towards +Y at mid-span.
        return doc.Create.NewFamilyInstance(
            Arc.Create(origin + new XYZ(0, ToMm(2d), 0),
                origin + new XYZ(ToMm(7d), ToMm(2d), 0),
                origin + new XYZ(ToMm(3.5), ToMm(3.5), 0)),
            CreateRectangularFloorType(300, 600), Level, StructuralType.Beam);
    }

    /// <summary>
    /// The family slab variants differ only in which TestCases profile key FindFamilySymbol looks
    /// up.
    /// </summary>
    private Element CreateFamilySlab1(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile1));
    }

    private Element CreateFamilySlab2(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile2));
    }

    private Element CreateFamilySlab3(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile4));
    }

    private Element CreateFamilySlab4(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile3));
    }

    private Element CreateFamilySlab5(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile5));
    }

    private Element CreateFamilySlab6(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile6));
    }

    private Element CreateFamilySlab7(XYZ origin)
    {
        return CreateFloor(origin, 6, FindFamilySymbol(TestCases.BeamProfile7));
    }

    /// <summary>
    /// Returns the first floor and registers a second one that starts at x = 6 but is shifted 2
    /// along Y and runs to x = 12, so the two floors sit side by side with an offset.
    /// </summary>
    private Element CreateGappedSlab(XYZ origin)
    {
        var floor = CreateFloor(origin, 6, CreateRectangularFloorType(300, 600));
        AddTestCase(CreateFloor(origin + new XYZ(ToMm(6d), ToMm(2d), 0),
            origin + new XYZ(ToMm(12), ToMm(2d), 0),
            CreateRectangularFloorType(300, 600)), TestCases.GappedSlab);
        return floor;
    }

    /// <summary>
    /// Shared placement point for every column case: the cell origin moved (2, 2) in plan. It is
    /// internal and static, so code outside this class can find the column position without
    /// creating anything.
    /// </summary>
    internal static XYZ OffsetRectangularColumn(XYZ origin)
    {
        return origin + new XYZ(ToMm(2d), ToMm(2d), 0);
    }

    /// <summary>
    /// The second argument is the column type and the next two are levels. Passing null for both
    /// levels and 0, 0 for the two numeric arguments is the baseline that the other column cases
    /// vary.
    /// </summary>
    private Element CreateRectangularColumn(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 600), null, null, 0, 0);
    }

    private Element CreateSquareColumn(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(500, 500), null, null, 0, 0);
    }

    /// <summary>
    /// Rotating about the same point used for placement turns the column 30 degrees about its own
    /// axis, so it stays in place.
    /// </summary>
    private Element CreateRotatedRectangularColumn(XYZ origin)
    {
        var column = CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 600), null, null, 0, 0);
        RotateElementInZAxis(column, OffsetRectangularColumn(origin), System.Math.PI / 6);
        return column;
    }

    /// <summary>
    /// Differs from the square column cases only in the two numeric arguments, −0.5 and 0.4, where
    /// the others pass 0, 0.
    /// </summary>
    private Element CreateRectangularColumnWithConstraintOffsets(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), null, null, -0.5, 0.4);
    }

    private Element CreateRectangularColumnWithTopLevelConstraint(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), Level, TopLevel, 0, 0);
    }

    /// <summary>
    /// A 600×600 column on the default levels is returned. A 400×400 column at the same plan point,
    /// constrained from UpperLevel to TopLevel, is registered as StackedColumn.
    /// </summary>
    private Element CreateRectangularColumnWithStackedColumn(XYZ origin)
    {
        var column = CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(600, 600), null, null, 0, 0);
        AddTestCase(CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), UpperLevel, TopLevel, 0, 0),
            TestCases.StackedColumn);
        return column;
    }

    /// <summary>
    /// Lean of the sloped column: the top is offset 3·tan(15°) ≈ 0.804 along X over a height of 3,
    /// so the column tilts 15 degrees from vertical in the XZ plane.
    /// </summary>
    private Element CreateSlopedColumn(XYZ origin)
    {
        var point = OffsetRectangularColumn(origin);
        return doc.Create.NewFamilyInstance(
            Line.CreateBound(point, point + new XYZ(ToMm(3 * System.Math.Tan(System.Math.PI / 12)), 0, ToMm(3d))),
            CreateRectangularColumnType(400, 400), Level, StructuralType.Column);
    }

    private Element CreateRampedColumn(XYZ origin)
    {
        var point = OffsetRectangularColumn(origin);
        // The top moves (0.8, 0.6) in plan, which is 1.0 horizontally over a height of 3, so the
        // column leans about 18.4 degrees along a diagonal direction.
        return doc.Create.NewFamilyInstance(
            Line.CreateBound(point, point + new XYZ(ToMm(0.8), ToMm(0.6), ToMm(3d))),
            CreateRectangularColumnType(400, 400), Level, StructuralType.Column);
    }

    private Element CreateSmallRectangularColumnWithTopLevelConstraint(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(250, 250), Level, TopLevel, 0, 0);
    }

    /// <summary>
    /// Passes −2.4 as the last numeric argument and 0 for the other.
    /// </summary>
    private Element CreateLargeRectangularColumnWithTopOffset(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(800, 800), null, null, 0, -2.4);
    }

    private Element CreateThinRectangularColumn(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(200, 1200), null, null, 0, 0);
    }

    private Element CreateTinyRectangularColumn(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(100, 100), null, null, 0, 0);
    }

    /// <summary>
    /// Returns the result of CopyElementAlongDirection, which is given the column, its placement
    /// point and the X basis vector.
    /// </summary>
    private Element CreateCopiedRectangularColumn(XYZ origin)
    {
        return CopyElementAlongDirection(
            CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 600), null, null, 0, 0),
            OffsetRectangularColumn(origin), XYZ.BasisX);
    }

    private Element CreateRectangularColumnWithDependentElements(XYZ origin)
    {
        var column = CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), null, null, 0, 0);
        GetDependentElements(new Element[] { column });
        return column;
    }

    /// <summary>
    /// The loaded family instance is placed at the column point with rotation 0 before the column
    /// is created, and is registered as ColumnWithPlacedFamily1. The column itself is returned.
    /// </summary>
    private Element CreateRectangularColumnWithPlacedFamily1(XYZ origin)
    {
        AddTestCase(PlaceFamilyInstance(LoadFamilySymbol(TestCases.PlacedFamily1), OffsetRectangularColumn(origin), 0),
            TestCases.ColumnWithPlacedFamily1);
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), null, null, 0, 0);
    }

    private Element CreateRectangularColumnWithPlacedFamily2(XYZ origin)
    {
        AddTestCase(PlaceFamilyInstance(LoadFamilySymbol(TestCases.PlacedFamily2), OffsetRectangularColumn(origin), 0),
            TestCases.ColumnWithPlacedFamily2);
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(500, 500), null, null, 0, 0);
    }

    /// <summary>
    /// The registered wall runs 6 units along X, centred on the column point, so the returned
    /// column stands in the middle of it.
    /// </summary>
    private Element CreateRectangularColumnWithWall(XYZ origin)
    {
        AddTestCase(Wall.Create(doc, Line.CreateBound(OffsetRectangularColumn(origin) - new XYZ(ToMm(3d), 0, 0), OffsetRectangularColumn(origin) + new XYZ(ToMm(3d), 0, 0)),
            WallType.Id, Level.Id, ToMm(3), 0, false, true), TestCases.ColumnWithWall);
        return CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(400, 400), null, null, 0, 0);
    }

    /// <summary>
    /// A 500×500 column is returned. Four floors on UpperLevel start from a point 3 units above the
    /// column point and run out along +X, −X, +Y and −Y.
    /// </summary>
    private Element CreateParametricStructuralSymmetricColumnWithSlots(XYZ origin)
    {
        var column = CreateRectangularColumn(OffsetRectangularColumn(origin), CreateRectangularColumnType(500, 500), null, null, 0, 0);
        var origin1 = OffsetRectangularColumn(origin) + new XYZ(0, 0, ToMm(3));
        foreach (var direction in new[] { XYZ.BasisX, -XYZ.BasisX, XYZ.BasisY, -XYZ.BasisY })
        {
            // Each floor is 3 long, and all four are passed to AddTestCase under the same
            // ColumnWithSlots key, once per direction.
            AddTestCase(CreateFloor(origin1, origin1 + direction * ToMm(3), CreateRectangularFloorType(300, 500), UpperLevel),
                TestCases.ColumnWithSlots);
        }
        
        return column;
    }

    private Element CreateColumnFromProfileFamily(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindFamilySymbol(TestCases.ColumnProfileFamily), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily1(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily1), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily2(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily2), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily3(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily3), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily4(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily4), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily5(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily5), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily6(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily6), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily7(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily7), null, null, 0, 0);
    }

    private Element CreateColumnFromFamily8(XYZ origin)
    {
        return CreateRectangularColumn(OffsetRectangularColumn(origin), FindSymbol(TestCases.ColumnFamily8), null, null, 0, 0);
    }

    /// <summary>
    /// The general-model samples place family instances at the listed (x, y) pairs through
    /// CreateFamilyInstanceIsolated. The returned beam runs from the first pair to the last.
    /// </summary>
    private Element CreateGeneralModelFamilySample1(XYZ origin)
    {
        CreateFamilyInstanceIsolated(
            origin, TestCases.GeneralModelFamilySample1, new (double, double)[] { (0, 0), (6, 0) });
        // The beam spans from (0, 0) to (6, 0), matching the two instance positions.
        return CreateBeam(origin, 0, 0, 6, 0, null);
    }

    private Element CreateGeneralModelFamilySample2(XYZ origin)
    {
        CreateFamilyInstanceIsolated(
            origin, TestCases.GeneralModelFamilySample2, new (double, double)[] { (0, 0), (6, 0), (12, 0) });
        return CreateBeam(origin, 0, 0, 12, 0, null);
    }

    private Element CreateGeneralModelFamilySample3(XYZ origin)
    {
        CreateFamilyInstanceIsolated(
            origin, TestCases.GeneralModelFamilySample3, new (double, double)[] { (0, 0), (3, 0), (9, 0), (13.5, 0) });
        return CreateBeam(origin, 0, 0, 13.5, 0, null);
    }

    /// <summary>
    /// The four instance positions at 0, 5, 10 and 15 split the run into three 5-unit spans.
    /// </summary>
    private Element CreateGeneralModelFamilySample4(XYZ origin)
    {
        CreateFamilyInstanceIsolated(
            origin, TestCases.GeneralModelFamilySample4, new (double, double)[] { (0, 0), (5, 0), (10, 0), (15, 0) });
        // This AddTestCase overload takes the key first and then an array of elements. It
        // registers the middle span (5 to 10) and the last span (10 to 15) together.
        AddTestCase(TestCases.GeneralModelFamilySample4Spans,
            new Element[] { CreateBeam(origin, 5, 0, 10, 0, null), CreateBeam(origin, 10, 0, 15, 0, null) });
        // Only the first span, 0 to 5, is returned as the element of this case.
        return CreateBeam(origin, 0, 0, 5, 0, null);
    }
}
