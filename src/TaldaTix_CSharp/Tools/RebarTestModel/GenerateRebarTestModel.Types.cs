/*
 * Prepares what the test cases need. It finds the first loaded beam and column types and checks
 * that the project has wall and floor types to copy. It gets or creates the materials, the wall,
 * floor and wall-foundation types, and the levels, reusing any that already exist by name or
 * elevation. Type duplication and level creation need an open transaction. GetOrCreateMaterial
 * opens its own transaction when it creates a material, so it has to be called while no other
 * transaction is running. The helpers at the end build closed curve loops and curve arrays, and
 * OpeningCase holds one shaft-opening outline with its offsets.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RebarTestModel;

/// <summary>测试模型所用的类型、标高与材质</summary>
public partial class GenerateRebarTestModel : RevitBaseCommand
{
    /// <summary>项目中已载入的梁、柱族类型（在事务中由 InitAdditionalType 激活）</summary>
    private void InitTypes()
    {
        // Takes whichever structural framing type the collector returns first, or null when none
        // is loaded; the arc framing and span cases then return null.
        beamSymbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralFraming).Cast<FamilySymbol>().FirstOrDefault();
        columnSymbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralColumns).Cast<FamilySymbol>().FirstOrDefault();
    }

    /// <summary>测试构件的墙、楼板类型由项目已有的类型复制而来；项目中没有时无法生成</summary>
    private void EnsurePhysicalModelExists()
    {
        // Throws before any type is copied when the project has no wall type or no floor type at
        // all.
        if (!new FilteredElementCollector(doc).OfClass(typeof(WallType)).Any() || !new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Any())
            throw new InvalidOperationException(UiRes.GenerateRebarTestModel.ERR_NO_BASE_TYPE);
    }

    /// <summary>按名称查找材质，没有则在独立事务中创建</summary>
    private ElementId? GetOrCreateMaterial(string name, string materialClass, string? description)
    {
        // Matches by exact name. An existing material is reused unchanged, so class and
        // description apply only to a newly created one.
        var material = new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>().FirstOrDefault(m => m.Name == name);
        if (material != null) return material.Id;

        using var tx = new Transaction(doc, name);
        tx.Start();
        material = doc.GetElement(Material.Create(doc, name)) as Material;
        material!.MaterialClass = materialClass;
        // The description goes into MaterialCategory; null leaves that value as created.
        if (description != null) material.MaterialCategory = description;
        tx.Commit();
        return material.Id;
    }

    /// <summary>200 厚混凝土墙类型</summary>
    private WallType? CreateWallType(ElementId? material)
    {
        // Reuses a wall type already named TYPE_RC200, otherwise duplicates the first wall type.
        // Null is returned when there is none or the duplicate is not a WallType.
        var existing = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault(w => w.Name == UiRes.GenerateRebarTestModel.TYPE_RC200);
        if (existing != null) return existing;
        var source = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault();
        if (source?.Duplicate(UiRes.GenerateRebarTestModel.TYPE_RC200) is not WallType type) return null;
        // One structural layer of 200 mm; a null material gives the layer an invalid id.
        type.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, UnitBaseUtils.MmToFt(200), material ?? ElementId.InvalidElementId));
        return type;
    }

    /// <summary>200 厚混凝土楼板类型</summary>
    private FloorType? CreateFloorType(ElementId? material)
        => CreateLayeredFloorType(UiRes.GenerateRebarTestModel.TYPE_FLOOR, material, null);

    /// <summary>带面层的楼板类型：200 厚混凝土 + 50 厚次要材质</summary>
    private FloorType? CreateFloorType2(ElementId? material)
        => CreateLayeredFloorType(UiRes.GenerateRebarTestModel.TYPE_FLOOR_2, material, secondaryMaterialId);

    private FloorType? CreateLayeredFloorType(string name, ElementId? material, ElementId? finish)
    {
        var existing = new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().FirstOrDefault(f => f.Name == name);
        if (existing != null) return existing;
        // Foundation slab types are skipped as sources so that the duplicate is an ordinary floor
        // type.
        var source = new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().FirstOrDefault(f => !f.IsFoundationSlab);
        if (source?.Duplicate(name) is not FloorType type) return null;
        var layers = new List<CompoundStructureLayer> { new CompoundStructureLayer(UnitBaseUtils.MmToFt(200), MaterialFunctionAssignment.Structure, material ?? ElementId.InvalidElementId) };
        // The finish layer is inserted at index 0, ahead of the 200 mm structural layer, so the
        // second floor type is 250 mm thick in total.
        if (finish != null)
            layers.Insert(0, new CompoundStructureLayer(UnitBaseUtils.MmToFt(50), MaterialFunctionAssignment.Finish1, finish));
        type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers));
        return type;
    }

    /// <summary>墙下条形基础类型</summary>
    private WallFoundationType? CreateFoundationType(ElementId? material)
    {
        var existing = new FilteredElementCollector(doc).OfClass(typeof(WallFoundationType)).Cast<WallFoundationType>().ToList();
        // Reuses the type by name, otherwise duplicates the first wall foundation type; null if
        // the project has none. The material is set on both reused and new types.
        var type = existing.FirstOrDefault(f => f.Name == UiRes.GenerateRebarTestModel.TYPE_FOUNDATION)
                   ?? existing.FirstOrDefault()?.Duplicate(UiRes.GenerateRebarTestModel.TYPE_FOUNDATION) as WallFoundationType;
        if (type != null && material != null)
            type.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.Set(material);
        return type;
    }

    /// <summary>当前标高之上 height 米处的标高，已有则复用</summary>
    private Level CreateLevel(double height)
    {
        // Elevation is measured from the base level. A level within 1e-6 ft of it is reused, so
        // two calls with height 3 return the same level.
        var elevation = levelNonPhysic!.Elevation + MToFt(height);
        var level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault(l => Math.Abs(l.Elevation - elevation) < 1e-6);
        if (level != null) return level;
        level = Level.Create(doc, elevation);
        // The name is the prefix plus the height in metres, formatted with FMT_DECIMAL_OPTIONAL.
        level.Name = UiRes.GenerateRebarTestModel.LEVEL_PREFIX + height.ToString(UiRes.Common.FMT_DECIMAL_OPTIONAL);
        return level;
    }

    /// <summary>事务内激活梁、柱族类型</summary>
    private void InitAdditionalType()
    {
        // Only inactive types are activated; Revit needs a symbol to be active before instances of
        // it are placed.
        if (beamSymbol != null && !beamSymbol.IsActive) beamSymbol.Activate();
        if (columnSymbol != null && !columnSymbol.IsActive) columnSymbol.Activate();
    }

    /// <summary>
    /// True only when the level is more than 1e-6 ft above the base level; equal elevations count
    /// as not upper.
    /// </summary>
    private bool IsUpperLevel(Level level) => level.Elevation > levelNonPhysic!.Elevation + 1e-6;

    /// <summary>
    /// Copies the loop's curves, in order, into a CurveArray for API calls that take that type.
    /// </summary>
    private static CurveArray ToCurveArray(CurveLoop loop)
    {
        var array = new CurveArray();
        foreach (var curve in loop) array.Append(curve);
        return array;
    }

    private static void SetDoubleParameter(Element element, BuiltInParameter parameter, double value)
        => element.get_Parameter(parameter)?.Set(value);

    /// <summary>以 origin 为角点、沿 X 长 length、沿 Y 宽 width 的矩形（省略宽度时为正方形）</summary>
    private static CurveLoop MakeRectCurveLoop(XYZ origin, double length, double? width = null)
        => CurveLoop.Create(ClosePath(new List<XYZ>
        {
            origin,
            origin + new XYZ(length, 0, 0),
            origin + new XYZ(length, width ?? length, 0),
            origin + new XYZ(0, width ?? length, 0)
        }));

    /// <summary>依次连接各点并回到起点</summary>
    private static List<Curve> ClosePath(List<XYZ> points)
        => Enumerable.Range(0, points.Count).Select(i => (Curve)Line.CreateBound(points[i], points[(i + 1) % points.Count])).ToList();
}

/// <summary>竖井洞口测试用例：轮廓及底部、顶部偏移</summary>
internal class OpeningCase
{
    /// <summary>
    /// All loops of one case are cut as separate shaft openings with the same base and top offsets.
    /// </summary>
    public List<CurveLoop> Loops { get; set; } = new List<CurveLoop>();
    /// <summary>
    /// Used as each shaft opening's base offset; the cases pass −1 m converted to feet.
    /// </summary>
    public double BaseOffset { get; set; }
    public double TopOffset { get; set; }
}
