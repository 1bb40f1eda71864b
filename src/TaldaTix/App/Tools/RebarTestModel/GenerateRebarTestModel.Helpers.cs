using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

/// <summary>Helpers of the slab, family and foundation cases: placing families, outlines, openings and foundations.</summary>
public partial class GenerateRebarTestModel : RevitBaseCommand
{
    // The cases here name the command's unit conversion, level and wall type with these.
    private static double Ft(double value) => MToFt(value);
    private Level TestLevel => levelNonPhysic!;
    private WallType TestWallType => wallType!;

    private Wall CreateTestWall(XYZ origin, bool structural) => MakeWall(origin, structural);

    /// <summary>A wall standing 1.5 m below the level, for a footing under it.</summary>
    private Wall CreateFoundationWall(XYZ origin, bool structural)
        => Wall.Create(doc, Line.CreateBound(origin, origin + new XYZ(Ft(6), 0, 0)), TestWallType.Id, TestLevel.Id, Ft(1.5), Ft(-1.5), false, structural);

    /// <summary>A strip footing of the test foundation type under the wall.</summary>
    private Element FurnishHost(Wall wall) => WallFoundation.Create(doc, foundationType!.Id, wall.Id);

    /// <summary>A foundation slab: a structural floor of the project's foundation slab type.</summary>
    private Floor CreateFloor(List<CurveLoop> loops)
        => Floor.Create(doc, loops, (new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().FirstOrDefault(f => f.IsFoundationSlab)
                                     ?? throw new InvalidOperationException(UiRes.GenerateRebarTestModel.ERR_FAMILY_NOT_LOADED + UiRes.GenerateRebarTestModel.TC_HOST_FOUNDATION_SLAB)).Id, TestLevel.Id, true, null, 0);

    private FamilySymbol? FindFamily(BuiltInCategory category) => FirstSymbol(category);

    /// <summary>The type of the loaded family of that name; the case cannot be built without it.</summary>
    private FamilySymbol FindFamily(string familyName)
    {
        var symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().FirstOrDefault(s => s.FamilyName == familyName)
                     ?? throw new InvalidOperationException(UiRes.GenerateRebarTestModel.ERR_FAMILY_NOT_LOADED + familyName);
        if (!symbol.IsActive) symbol.Activate();
        return symbol;
    }

    /// <summary>The family placed in the middle of the case's 6 × 4 m cell.</summary>
    private Element FurnishFamily(FamilySymbol symbol, XYZ origin, double angle)
        => PlaceFamilyInstance(symbol, origin + new XYZ(Ft(3), Ft(2), 0), angle);

    private FamilyInstance PlaceFamilyInstance(FamilySymbol symbol, XYZ point, double angle)
    {
        var structuralType = symbol.Category?.BuiltInCategory switch
        {
            BuiltInCategory.OST_StructuralFoundation => StructuralType.Footing,
            BuiltInCategory.OST_StructuralColumns => StructuralType.Column,
            BuiltInCategory.OST_StructuralFraming => StructuralType.Beam,
            _ => StructuralType.NonStructural
        };
        var instance = doc.Create.NewFamilyInstance(point, symbol, TestLevel, structuralType);
        if (angle != 0)
            ElementTransformUtils.RotateElement(doc, instance.Id, Line.CreateBound(point, point + XYZ.BasisZ), angle);
        return instance;
    }

    private static void Mark(Element element, string label)
        => element.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.Set(UiRes.GenerateRebarTestModel.LINE_TAG_PREFIX + label);

    private static void SetParameter(Element element, BuiltInParameter parameter, int value)
        => element.get_Parameter(parameter)?.Set(value);

    private static CurveLoop Rectangle(XYZ origin, double width, double? height = null) => MakeRectCurveLoop(origin, width, height);

    private static CurveLoop SquarePoints(XYZ origin) => MakeRectCurveLoop(origin, Ft(4));

    private static List<Curve> BoundaryPoints(List<XYZ> points) => ClosePath(points);

    /// <summary>A square opening of the given size centred on the point, cut through the floor.</summary>
    private void FrameRect(Floor floor, XYZ center, double size)
        => doc.Create.NewOpening(floor, ToCurveArray(Rectangle(center - new XYZ(size / 2, size / 2, 0), size)), true);

    private void FrameRect(CurveLoop loop, double baseOffset, double topOffset) => CreateShaftOpening(loop, baseOffset, topOffset);

    /// <summary>A trench beside the family: a 4 × 0.6 m shaft 1 m deep.</summary>
    private void CreateTrench(XYZ origin) => CreateShaftOpening(Rectangle(origin, Ft(4), Ft(0.6)), Ft(-1), 0);

    private FamilyInstance CreateBeam(XYZ start, XYZ end, FamilySymbol? symbol, Level? level)
        => doc.Create.NewFamilyInstance(Line.CreateBound(start, end), symbol ?? throw new InvalidOperationException(UiRes.GenerateRebarTestModel.ERR_FAMILY_NOT_LOADED + BuiltInCategory.OST_StructuralFraming), level ?? TestLevel, StructuralType.Beam);

    /// <summary>The beam type b × h (mm), a copy of the loaded beam type.</summary>
    private FamilySymbol BeamType(double width, double height)
    {
        var name = UiRes.GenerateRebarTestModel.TYPE_BEAM + width + "x" + height;
        var symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().FirstOrDefault(s => s.Name == name)
                     ?? (beamSymbol ?? throw new InvalidOperationException(UiRes.GenerateRebarTestModel.ERR_FAMILY_NOT_LOADED + BuiltInCategory.OST_StructuralFraming)).Duplicate(name) as FamilySymbol;
        symbol!.LookupParameter("b")?.Set(Ft(width / 1000));
        symbol.LookupParameter("h")?.Set(Ft(height / 1000));
        if (!symbol.IsActive) symbol.Activate();
        return symbol;
    }

    /// <summary>A single-layer wall type of the given thickness (mm) in the test concrete.</summary>
    private WallType MiscWallType(double thickness)
    {
        var name = UiRes.GenerateRebarTestModel.TYPE_WALL + thickness;
        var type = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault(w => w.Name == name)
                   ?? (WallType)TestWallType.Duplicate(name);
        type.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, Ft(thickness / 1000), materialId ?? ElementId.InvalidElementId));
        return type;
    }
}
